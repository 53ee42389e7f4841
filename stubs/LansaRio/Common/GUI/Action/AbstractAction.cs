// Stand-in for the maker's LansaRio action library (LansaRio.Common.GUI.Action): AbstractAction.
using System;
using System.Drawing;
using System.Windows.Forms;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;

namespace LansaRio.Common.GUI.Action
{
    /// <summary>
    /// A user command shown by the frame as a menu item and/or toolbar button. Perform runs
    /// PreActionExecution, ExecuteAction and PostActionExecution, and ActionFailure when one of
    /// them throws.
    /// </summary>
    public abstract class AbstractAction
    {
        private string _name;
        private readonly string _tooltip;
        private readonly Shortcut _shortcut;
        private readonly Image _image;
        private readonly Control _control;
        private bool _enabled = true;

        /// <summary>
        /// Raised when Enabled or Name changes.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Takes name, tooltip, image and shortcut from the resources of the action's namespace
        /// (NamespaceResources ids "name", "description", "image" and "shortcut").
        /// </summary>
        protected AbstractAction(Control control)
        {
            Type type = GetType();
            _name = NamespaceResources.GetText(type, "name", type.Name);
            _tooltip = NamespaceResources.GetText(type, "description", null);
            _image = NamespaceResources.GetObject(type, "image") as Image;
            object shortcut = NamespaceResources.GetObject(type, "shortcut");
            _shortcut = shortcut is Shortcut ? (Shortcut)shortcut : Shortcut.None;
            _control = control;
        }

        protected AbstractAction(string name, string tooltip, Shortcut shortcut, Image image, Control control)
        {
            _name = name;
            _tooltip = tooltip;
            _shortcut = shortcut;
            _image = image;
            _control = control;
        }

        /// <summary>
        /// The action's name, shown as its text.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnChanged();
            }
        }

        /// <summary>
        /// Text of the menu item or button (the Name).
        /// </summary>
        public string Text
        {
            get { return _name; }
        }

        public string ToolTip
        {
            get { return _tooltip; }
        }

        public Image Image
        {
            get { return _image; }
        }

        public Keys ShortcutKeys
        {
            get { return (Keys)_shortcut; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// The control the action works with; Perform runs on its thread.
        /// </summary>
        public Control Control
        {
            get { return _control; }
        }

        public void Perform()
        {
            if (_control != null && _control.InvokeRequired)
            {
                _control.Invoke(new MethodInvoker(Perform));
                return;
            }
            try
            {
                if (PreActionExecution())
                {
                    ExecuteAction();
                    PostActionExecution();
                }
            }
            catch (Exception e)
            {
                ActionFailure(e);
            }
        }

        protected abstract void ExecuteAction();

        /// <summary>
        /// False skips the action.
        /// </summary>
        protected virtual bool PreActionExecution()
        {
            return true;
        }

        protected virtual void PostActionExecution()
        {
        }

        protected virtual void ActionFailure(Exception e)
        {
            ErrorDisplay.ShowError(e);
        }

        private void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
