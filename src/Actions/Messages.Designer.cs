using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.Actions
{
	/// <summary>
	/// Strongly typed access to the localized action texts, images and shortcuts.
	/// </summary>
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	[DebuggerNonUserCode]
	internal class Messages
	{
		private static System.Resources.ResourceManager resourceMan;
		private static CultureInfo resourceCulture;

		internal Messages()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (ReferenceEquals(resourceMan, null))
				{
					var manager = new System.Resources.ResourceManager("Dorveren.SunSystems.V4.Actions.Messages", typeof(Messages).Assembly);
					resourceMan = manager;
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static string AddExternalAppAction_description
		{
			get { return ResourceManager.GetString("AddExternalAppAction.description", resourceCulture); }
		}

		internal static Bitmap AddExternalAppAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("AddExternalAppAction_image", resourceCulture); }
		}

		internal static string AddExternalAppAction_name
		{
			get { return ResourceManager.GetString("AddExternalAppAction.name", resourceCulture); }
		}

		internal static string AddExternalFileAction_description
		{
			get { return ResourceManager.GetString("AddExternalFileAction.description", resourceCulture); }
		}

		internal static Bitmap AddExternalFileAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("AddExternalFileAction_image", resourceCulture); }
		}

		internal static string AddExternalFileAction_name
		{
			get { return ResourceManager.GetString("AddExternalFileAction.name", resourceCulture); }
		}

		internal static string AddFunctionAction_description
		{
			get { return ResourceManager.GetString("AddFunctionAction_description", resourceCulture); }
		}

		internal static Bitmap AddFunctionAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("AddFunctionAction_image", resourceCulture); }
		}

		internal static string AddFunctionAction_name
		{
			get { return ResourceManager.GetString("AddFunctionAction_name", resourceCulture); }
		}

		internal static Shortcut AddFunctionAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("AddFunctionAction.shortcut", resourceCulture); }
		}

		internal static string AddUrlLinkAction_description
		{
			get { return ResourceManager.GetString("AddUrlLinkAction.description", resourceCulture); }
		}

		internal static Bitmap AddUrlLinkAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("AddUrlLinkAction_image", resourceCulture); }
		}

		internal static string AddUrlLinkAction_name
		{
			get { return ResourceManager.GetString("AddUrlLinkAction.name", resourceCulture); }
		}

		internal static string CalculatorAction_description
		{
			get { return ResourceManager.GetString("CalculatorAction_description", resourceCulture); }
		}

		internal static Bitmap CalculatorAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("CalculatorAction_image", resourceCulture); }
		}

		internal static string CalculatorAction_name
		{
			get { return ResourceManager.GetString("CalculatorAction_name", resourceCulture); }
		}

		internal static Shortcut CalculatorAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("CalculatorAction.shortcut", resourceCulture); }
		}

		internal static string ContextInfoAction_description
		{
			get { return ResourceManager.GetString("ContextInfoAction_description", resourceCulture); }
		}

		internal static Bitmap ContextInfoAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("ContextInfoAction_image", resourceCulture); }
		}

		internal static string ContextInfoAction_name
		{
			get { return ResourceManager.GetString("ContextInfoAction_name", resourceCulture); }
		}

		internal static Shortcut ContextInfoAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("ContextInfoAction.shortcut", resourceCulture); }
		}

		internal static string CopyToFavouritesGroupAction_description
		{
			get { return ResourceManager.GetString("CopyToFavouritesGroupAction.description", resourceCulture); }
		}

		internal static string CopyToFavouritesGroupAction_name
		{
			get { return ResourceManager.GetString("CopyToFavouritesGroupAction.name", resourceCulture); }
		}

		internal static string DuplicateAction_description
		{
			get { return ResourceManager.GetString("DuplicateAction_description", resourceCulture); }
		}

		internal static Bitmap DuplicateAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("DuplicateAction_image", resourceCulture); }
		}

		internal static string DuplicateAction_name
		{
			get { return ResourceManager.GetString("DuplicateAction_name", resourceCulture); }
		}

		internal static Shortcut DuplicateAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("DuplicateAction.shortcut", resourceCulture); }
		}

		internal static string DuptoEndAction_description
		{
			get { return ResourceManager.GetString("DuptoEndAction_description", resourceCulture); }
		}

		internal static Bitmap DuptoEndAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("DuptoEndAction_image", resourceCulture); }
		}

		internal static string DuptoEndAction_name
		{
			get { return ResourceManager.GetString("DuptoEndAction_name", resourceCulture); }
		}

		internal static Shortcut DuptoEndAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("DuptoEndAction.shortcut", resourceCulture); }
		}

		internal static string FreeFormatAction_description
		{
			get { return ResourceManager.GetString("FreeFormatAction_description", resourceCulture); }
		}

		internal static Bitmap FreeFormatAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("FreeFormatAction_image", resourceCulture); }
		}

		internal static string FreeFormatAction_name
		{
			get { return ResourceManager.GetString("FreeFormatAction_name", resourceCulture); }
		}

		internal static Shortcut FreeFormatAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("FreeFormatAction.shortcut", resourceCulture); }
		}

		internal static string LookupAction_description
		{
			get { return ResourceManager.GetString("LookupAction_description", resourceCulture); }
		}

		internal static Bitmap LookupAction_image
		{
			get { return (Bitmap) ResourceManager.GetObject("LookupAction_image", resourceCulture); }
		}

		internal static string LookupAction_name
		{
			get { return ResourceManager.GetString("LookupAction_name", resourceCulture); }
		}

		internal static Shortcut LookupAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("LookupAction.shortcut", resourceCulture); }
		}

		internal static string ManageUserPreferenceAction_description
		{
			get { return ResourceManager.GetString("ManageUserPreferenceAction.description", resourceCulture); }
		}

		internal static string ManageUserPreferenceAction_name
		{
			get { return ResourceManager.GetString("ManageUserPreferenceAction.name", resourceCulture); }
		}

		internal static Shortcut ManageUserPreferenceAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("ManageUserPreferenceAction.shortcut", resourceCulture); }
		}

		internal static string OperatorButtonAction_name
		{
			get { return ResourceManager.GetString("OperatorButtonAction.name", resourceCulture); }
		}

		internal static string ViewPropertyAction_description
		{
			get { return ResourceManager.GetString("ViewPropertyAction.description", resourceCulture); }
		}

		internal static string ViewPropertyAction_name
		{
			get { return ResourceManager.GetString("ViewPropertyAction.name", resourceCulture); }
		}

		internal static Shortcut ViewPropertyAction_shortcut
		{
			get { return (Shortcut) ResourceManager.GetObject("ViewPropertyAction.shortcut", resourceCulture); }
		}

		internal static string ViewReportClearAction_name
		{
			get { return ResourceManager.GetString("ViewReportClearAction.name", resourceCulture); }
		}

		internal static string ViewReportFindAction_name
		{
			get { return ResourceManager.GetString("ViewReportFindAction.name", resourceCulture); }
		}

		internal static string ViewReportPageSelectAction_name
		{
			get { return ResourceManager.GetString("ViewReportPageSelectAction.name", resourceCulture); }
		}

		internal static string ViewReportPrintAction_name
		{
			get { return ResourceManager.GetString("ViewReportPrintAction.name", resourceCulture); }
		}
	}
}
