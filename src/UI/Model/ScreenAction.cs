using LansaRio.Common.GUI.Action;
using System.Drawing;
using System.Windows.Forms;

namespace Dorveren.SunSystems.V4.UI.Model
{
	/// <summary>
	/// This class is Action for menu.
	/// </summary>
	public class ScreenAction : AbstractAction
	{
		ScreenNavigationNode _node ;
		string _code ;
		/// <summary>
		/// Actions appear on the toolbar unless a caller turns this off.
		/// </summary>
		bool _showOnToolbar = true;
		
		public ScreenAction(ScreenNavigationNode node , string code, string name , string tooltip , Image image , Control control) : base(name , tooltip , Shortcut.None , image , control)
		{
			_node = node ;
			_code = code;
			this.Enabled = true;
		}
		
		protected override void ExecuteAction()
		{
			// The action holds no logic of its own: it hands the node the code it was built with.
			_node.ExecuteActionString(_code);
		}
		
		/// <summary>
		/// Control over whether this action is to be shown on the toolbar (this can be false).
		/// </summary>
		public bool ShowOnToolbar {
			get {
				return _showOnToolbar;
			}
			set {
				_showOnToolbar = value;
			}
		}		
	}
}
