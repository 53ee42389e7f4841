// Stand-in for the host navigator shell's property views of menu elements
// (Dorveren.SunSystems.App.UI): the base of an item's property control (fill, status, validation,
// state changes), the property control of a category, and the detail form of a group.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.App.Model;
using LansaRio.Common.GUI.FormValidation;

namespace Dorveren.SunSystems.App.UI
{
    /// <summary>
    /// Base of a control showing the properties of a navigator element. When loaded it calls
    /// FillContents and then SetControlsStatus; ValidateContents returns what PerformValidation
    /// finds.
    /// </summary>
    public class BaseNavigatorItemPropertyControl : UserControl
    {
        private const string EMPTY_ERROR = "A value is required.";

        private readonly ISelectable _backendItem;
        private readonly Locale _preferredLocale;
        private readonly Locale _defaultLocale;
        private readonly ViewMode _viewMode;

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public BaseNavigatorItemPropertyControl()
        {
        }

        public BaseNavigatorItemPropertyControl(ISelectable backendItem, Locale preferredLocale, Locale defaultLocale, ViewMode viewMode)
        {
            _backendItem = backendItem;
            _preferredLocale = preferredLocale;
            _defaultLocale = defaultLocale;
            _viewMode = viewMode;
        }

        protected ISelectable BackendItem
        {
            get { return _backendItem; }
        }

        public ViewMode ViewMode
        {
            get { return _viewMode; }
        }

        protected bool IsDesignerMode
        {
            get { return _viewMode == ViewMode.Design; }
        }

        /// <summary>
        /// Only new items, favourites being maintained and the designer may be edited.
        /// </summary>
        protected bool IsReadonly
        {
            get { return _viewMode != ViewMode.New && _viewMode != ViewMode.MaintainFromFavourite && _viewMode != ViewMode.Design; }
        }

        protected Locale PrefferredLocale
        {
            get { return _preferredLocale; }
        }

        protected Locale DefaultLocale
        {
            get { return _defaultLocale; }
        }

        protected virtual string ItemName { get; set; }

        protected virtual string SysName { get; set; }

        /// <summary>
        /// Writes the edited values back to the element.
        /// </summary>
        public virtual void SaveContents()
        {
        }

        /// <summary>
        /// Shows the element's values: an item's name.
        /// </summary>
        protected virtual void FillContents()
        {
            Model.MenuItem item = _backendItem as Model.MenuItem;
            if (item != null)
            {
                ItemName = item.Name ?? String.Empty;
            }
        }

        /// <summary>
        /// Makes the controls read-only or editable for the view mode.
        /// </summary>
        protected virtual void SetControlsStatus()
        {
        }

        protected virtual List<ValidationError> PerformValidation()
        {
            return new List<ValidationError>();
        }

        /// <summary>
        /// The errors found, or null when there are none.
        /// </summary>
        public ValidationError[] ValidateContents()
        {
            List<ValidationError> errors = PerformValidation();
            return errors.Count == 0 ? null : errors.ToArray();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_backendItem != null)
            {
                FillContents();
                SetControlsStatus();
            }
        }

        /// <summary>
        /// A change of the control's text is reported as a state change.
        /// </summary>
        protected void MonitorForValidation(Control control)
        {
            control.TextChanged += delegate { FireStateChangedEvent(control); };
        }

        protected void ValidateEmptyError(List<ValidationError> errors, Control control)
        {
            ValidateEmptyError(errors, control, null);
        }

        /// <summary>
        /// Adds an error when the control is empty, unless the fallback control is filled. The
        /// error is given to the control if it is shown, else to the fallback.
        /// </summary>
        protected void ValidateEmptyError(List<ValidationError> errors, Control control, Control fallback)
        {
            if (control.Text.Trim().Length > 0 || (fallback != null && fallback.Text.Trim().Length > 0))
            {
                return;
            }
            errors.Add(new ValidationError(control.Visible || fallback == null ? control : fallback, EMPTY_ERROR));
        }

        protected void FireStateChangedEvent(Control control)
        {
            EventHandler<StateChangedEventArgs> handler = StateChanged;
            if (handler != null)
            {
                handler(this, new StateChangedEventArgs(control));
            }
        }
    }

    /// <summary>
    /// Shows a category: its name, id, image and number of items.
    /// </summary>
    public class CategoryItemPropertyControl : UserControl
    {
        public CategoryItemPropertyControl(MenuCategory category, Locale preferredLocale, Locale defaultLocale, ViewMode viewMode)
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.AutoSize = true;
            AddRow(table, "Name:", category.Name);
            AddRow(table, "Id:", category.Id.ToString());
            AddRow(table, "Items:", category.Children.Count.ToString());
            if (category.Image != null)
            {
                PictureBox picture = new PictureBox();
                picture.Image = category.Image;
                picture.SizeMode = PictureBoxSizeMode.AutoSize;
                table.Controls.Add(new Label());
                table.Controls.Add(picture);
            }
            Controls.Add(table);
        }

        internal static void AddRow(TableLayoutPanel table, string label, string value)
        {
            Label caption = new Label();
            caption.Text = label;
            caption.AutoSize = true;
            TextBox box = new TextBox();
            box.ReadOnly = true;
            box.Width = 260;
            box.Text = value ?? String.Empty;
            table.Controls.Add(caption);
            table.Controls.Add(box);
        }
    }

    /// <summary>
    /// Shows a group: its name, system name, system code and type.
    /// </summary>
    public class GroupItemDetailForm : Form
    {
        public GroupItemDetailForm(MenuGroup group)
        {
            Text = group.DisplayName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(420, 220);

            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            CategoryItemPropertyControl.AddRow(table, "Name:", group.Name);
            CategoryItemPropertyControl.AddRow(table, "System name:", group.SysName);
            CategoryItemPropertyControl.AddRow(table, "System code:", group.SystemCode);
            CategoryItemPropertyControl.AddRow(table, "Type:", group.GroupType.ToString());

            Button close = new Button();
            close.Text = "Close";
            close.DialogResult = DialogResult.OK;
            close.Dock = DockStyle.Bottom;
            AcceptButton = close;
            CancelButton = close;

            Controls.Add(table);
            Controls.Add(close);
        }
    }
}
