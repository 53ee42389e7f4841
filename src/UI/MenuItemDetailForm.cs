/*
 * A modal dialog hosts the control that MenuItemDetailControlFactory builds for a menu item, grows
 * to fit that control and docks it in the main panel. In read-only mode it shows a single OK
 * button with its own text, skips validation and does nothing on OK. Otherwise, any state change
 * in the control enables Apply and marks the form dirty. OK validates the control, saves it only
 * when there are no errors, and only then passes on to the base dialog. The _okPressed and
 * _validationPassed fields tell the base class whether the dialog may close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.Controls;
using LansaRio.Common.GUI.FormValidation;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.I18N;

namespace Dorveren.SunSystems.V4.UI
{
    public class MenuItemDetailForm : BaseModalDialog
    {
        private bool _okPressed = false;
        private bool _validationPassed = false;
        /// <summary>
        /// Shared by all instances and resolved once, when the type is first used.
        /// </summary>
        private static readonly string s_okbutton_text = NamespaceResources.GetText(typeof(MenuItemDetailForm),"OkButtonTextInReadOnlyMode","CLOSE");
        private ViewMode _viewMode;
        private readonly BaseMenuItemPropertyControl _itemDetailControl;
        private bool _isDirty = false;
        private IContainer components = null;
        private ErrorProvider _errorProvider;
        private Panel _mainPanel;
        public MenuItemDetailForm(SunSystems4Controller controller, SunSystems4MenuItem sunSystems4MenuItem, ViewMode viewMode)
            : this()
        {
            ArgumentHelper.CheckNotNull("controller", controller);
            ArgumentHelper.CheckNotNull("sunSystems4MenuItem", sunSystems4MenuItem);
            _viewMode = viewMode;
            _isDirty = false;
            _itemDetailControl = MenuItemDetailControlFactory.CreateControl(sunSystems4MenuItem, controller.UserPreferredLocale, controller.DefaultLocale, controller,viewMode);
            // Grows the form by the height difference between the control and the panel; for
            // example, a panel of 200 and a control of 320 make the form 120 taller.
            this.Height += _itemDetailControl.Height - _mainPanel.Height;
            _itemDetailControl.Dock = DockStyle.Fill;
            _mainPanel.Controls.Add(_itemDetailControl);
        }
        /// <summary>
        /// Runs designer initialisation through this(), so _mainPanel exists before the public
        /// constructor uses it.
        /// </summary>
        private MenuItemDetailForm()
        {
            InitializeComponent();
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            base.MonitorForValidation(_itemDetailControl, false);
            // Subscribing here rather than in the constructor means state changes made before load
            // neither enable Apply nor set _isDirty.
            _itemDetailControl.StateChanged += _itemDetailControl_ControlStateChanged;

        }
        private void _itemDetailControl_ControlStateChanged(object sender, StateChangedEventArgs e)
        {

            EnableApplyButton(true);
            _isDirty = true;
        }

        /// <summary>
        /// Read-only forms report no errors; otherwise the control's errors take precedence, and
        /// the base checks run only when the control reports none.
        /// </summary>
        public override ValidationError[] ValidateContents()
        {
            if (_viewMode == ViewMode.ReadOnly)
            {
                return null;
            }
            ValidationError[] errors = _itemDetailControl.ValidateContents();
            if (errors != null)
            {
                return errors;
            }
            return base.ValidateContents();
        }

        public bool IsDirty
        {
            get { return _isDirty; }
        }
        protected override ButtonSet GetButtonSet()
        {
            if (_viewMode == ViewMode.ReadOnly)
            {
                return ButtonSet.Ok;
            }
            else
            {
                return base.GetButtonSet();
            }
        }

        protected override string GetOkButtonText()
        {
            if (_viewMode == ViewMode.ReadOnly)
            {
                return s_okbutton_text;
            }
            else
            {
                return base.GetOkButtonText();
            }
        }
        /// <summary>
        /// Clears the OK flag after base handling, so a later OK attempt starts without it.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            _okPressed = false;
        }
        protected override void OkPressed()
        {
            if (_viewMode == ViewMode.ReadOnly)
            {
                return;
            }
            _okPressed = true;
            // Validation must pass before saving; on errors, SaveContents and base.OkPressed are
            // both skipped.
            ValidationError[] errors = _itemDetailControl.ValidateContents();
            if (errors == null)
            {
                _validationPassed = true;
                _itemDetailControl.SaveContents();
            }
            else
            {
                _validationPassed = false;
                return;
            }
            base.OkPressed();
        }

        /// <summary>
        /// False only when OK was pressed and its validation failed; a plain cancel or a validated
        /// OK allows closing.
        /// </summary>
        protected override bool OkToCancelDialog()
        {
            return (!_okPressed || _validationPassed);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MenuItemDetailForm));
            this._errorProvider = new ErrorProvider(this.components);
            this._mainPanel = new Panel();
            ((ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _mainPanel
            // 
            resources.ApplyResources(this._mainPanel, "_mainPanel");
            this._mainPanel.Name = "_mainPanel";
            // 
            // MenuItemDetailForm
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.ControlBox = true;
            this.Controls.Add(this._mainPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MenuItemDetailForm";
            this.ShowIcon = false;
            this.Controls.SetChildIndex(this._mainPanel, 0);
            ((ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
