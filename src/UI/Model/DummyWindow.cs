/*
 * Supplies a window that satisfies IScreenHandlerWindow while doing nothing, plus a ScreenModel
 * subclass with a fixed constructor argument. Every interface member is implemented explicitly, so
 * it can only be reached through an IScreenHandlerWindow reference. Actions are empty, queries
 * return false, zero or null, and setters discard their values. Callers must therefore handle a
 * null ContentPanel or PreviousWindow when this window is in use.
 */
using System.Windows.Forms;

using Dorveren.SunSystems.V4.App.Interface;

namespace Dorveren.SunSystems.V4.UI.Model
{
	/// <summary>
	/// DummyWindow
	/// </summary>
	/// <remarks>Dummy Window used in typical ScreenModel ling list</remarks>
	public class DummyWindow : IScreenHandlerWindow
	{
		#region IScreenHandlerWindow Members	

		/// <summary>
		/// The display, accept, clear, close and create calls have empty bodies, so no field values
		/// reach any control.
		/// </summary>
		void IScreenHandlerWindow.PerformDisplay(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
		{
		}

		void IScreenHandlerWindow.DisplayFieldValue(InteractiveScreenModel model, int fieldNr, int lineNr, string value, bool isHighlit)
		{
		}

		void IScreenHandlerWindow.CreateScreen()
		{
		}

		void IScreenHandlerWindow.PerformAccept(InteractiveScreenModel model, FieldScreenHandlerParameters fieldParams, ScreenHandlerData data)
		{
		}

		void IScreenHandlerWindow.PerformClear(InteractiveScreenModel model, int fieldNr, int fieldTo, int lineNoFrom, int lineNoTo)
		{
		}

		void IScreenHandlerWindow.PerformClose(InteractiveScreenModel model)
		{
		}

		bool IScreenHandlerWindow.PerformTemplate(InteractiveScreenModel model)
		{
			return false;
		}

		/// <summary>
		/// The setter ignores its value, so IsScreenCreated reads false even right after being set
		/// to true.
		/// </summary>
		bool IScreenHandlerWindow.IsScreenCreated
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		void IScreenHandlerWindow.Reset()
		{
		}

		/// <summary>
		/// No contents here!
		/// </summary>
		/// <value></value>
		DynamicScreenPanel IScreenHandlerWindow.ContentPanel
		{
			get { return null; }
		}

		/// <summary>
		/// This is declared public rather than as an explicit interface member, and its body is
		/// empty.
		/// </summary>
		public void UpdateWindowTitle(string title)
		{

		}
	
		/// <summary>
		/// This reports 0 for any scroll parameters.
		/// </summary>
		int IScreenHandlerWindow.ScrollWindow(ScrollScreenHandlerParams scrollParams)
		{
			return 0;
		}

		void IScreenHandlerWindow.ShowWindowButtons(bool visible)
		{
		}

		bool IScreenHandlerWindow.AcceptFunctionKey(InteractiveScreenModel model, WindowScreenParameters windowParams, ScreenHandlerData data)
		{
			return false;
		}

		void IScreenHandlerWindow.SetScrollPosition(int pointer, int lastRec, bool isVertical)
		{
		}

		bool IScreenHandlerWindow.WinAccept(InteractiveScreenModel model, WindowScreenParameters windowParams, WindowScreenHandlerData data)
		{
			return false;
		}

		bool IScreenHandlerWindow.WinBlank(WindowScreenParameters param)
		{
			return false;
		}

		IScreenHandlerWindow IScreenHandlerWindow.PreviousWindow
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		bool IScreenHandlerWindow.IsActive
		{
			get
			{
				return false;
			}
			set
			{

			}
		}

		int IScreenHandlerWindow.WindowNumber
		{
			get
			{
				return 0;
			}
			set
			{

			}
		}

		#endregion
	}

	/// <summary>
	/// This passes 1 to the ScreenModel constructor and adds nothing else.
	/// </summary>
	public class OriginalScreenModel : ScreenModel
	{
		public OriginalScreenModel()
			: base(1)
		{
		}
	}
}
