/*
 * Combines a text box with a small "..." lookup button into one entry control that others treat as
 * a single field. Focus, key, enter and text-change events from the inner text box are raised
 * again as this control's own events. While SunSystemsInstance.IsActionInProgress is set, they are
 * dropped instead, and key events are marked handled so the keystroke goes no further. Clicking
 * the button focuses the text box and asks the QueryField given at construction to run its lookup.
 * QueryAvailable shows or hides the button, and SetWidth sizes the whole control so the text box
 * gets the given width with the button beside it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dorveren.SunSystems.V4.App.Interface;
using Dorveren.SunSystems.V4.UI.Model;

using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Generic;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Implements enterable control which ca be queried.
    /// </summary>
    public class QueriableEntryControl : UserControl, IFieldValues
    {
        private QueryField _queryField;
        private bool _buttonRequestedVisible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="QueriableEntryControl" /> class.
        /// </summary>
        /// <param name="queryField">The query field.</param>
        public QueriableEntryControl(QueryField queryField)
            : this()
        {
			// queryField is checked for null here before it is stored, because HandleLookupClick
			// calls DoLookup on it without a check.
			ArgumentHelper.CheckNotNull("queryField", queryField);
            _queryField = queryField;
            if (_queryField.IsUppercase)
            {
                _entryField.CharacterCasing = CharacterCasing.Upper;
            }
            // Selecting all text on focus means the first typed character replaces the previous
            // value instead of appending to it.
            _entryField.GotFocus += SelectContent;
        }

        /// <summary>
        /// Builds the child controls only; it is private so every instance goes through the public
        /// constructor and has a QueryField.
        /// </summary>
        private QueriableEntryControl()
        {
            InitializeComponent();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // The text box height follows its font, so the button height is matched on every
            // layout to keep both the same height.
            _lookupButton.Height = _entryField.Height;
        }

        private void SelectContent(object sender, EventArgs e)
        {
            _entryField.SelectAll();
        }

        public override string Text
        {
            get
            {
                return _entryField.Text;
            }
            set
            {
                _entryField.Text = value;
            }
        }

        public int MaxLength
        {
            set
            {
                _entryField.MaxLength = value;
            }
        }

        public int LookupButtonWidth
        { 
            get { return _lookupButton.Width + _lookupButton.Margin.Horizontal; }
        }

        public void SetWidth(int width)
        {
            // The requested width is for the text box alone; the button's width and horizontal
            // margin are added on top. With the 24-pixel button and the default Button margin of 3
            // on each side, SetWidth(258) gives a control 288 wide.
            this.Width = width + LookupButtonWidth;
        }

        #region IFieldValues Members

        public String FieldValue
        {
            get
            {
                return _entryField.Text;
            }
            set
            {
                _entryField.Text = value;
            }
        }

        #endregion

        private void HandleEntryEnter(object sender, EventArgs e)
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }

            // Raising Enter on this control lets handlers attached to the composite react as if
            // the composite itself was entered.
            this.OnEnter(e);
        }

        private void HandleEntryKeyDown(object sender, KeyEventArgs e)
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                // Marking the key handled keeps it from reaching the text box while an action
                // runs, so the field cannot change under that action.
                e.Handled = true;
                return;
            }

            this.OnKeyDown(e);
        }

        private void HandleEntryTextChanged(object sender, EventArgs e)
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }

            this.OnTextChanged(e);
        }

        private void HandleEntryKeyPress(object sender, KeyPressEventArgs e)
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                e.Handled = true;
                return;
            }

            this.OnKeyPress(e);
        }

        private void HandleLookupClick(object sender, EventArgs e)
        {
            if (SunSystemsInstance.IsActionInProgress)
            {
                return;
            }

            // Focus goes back to the text box before the lookup runs.
            _entryField.Focus();
            _queryField.DoLookup();
        }

        public void SelectAll()
        {
            _entryField.SelectAll();
        }

        public bool QueryAvailable
        {
            get 
            {
                return _lookupButton.Visible;
            }
            set
            {
                // Visible reads false while the control is not shown, so the requested state is
                // tracked separately and compared instead.
                if(_buttonRequestedVisible != value)
                {
                    _buttonRequestedVisible = value;
                    SetButtonVisible(value);
                }
            }
        }

        private void SetButtonVisible(bool value)
        {
            // Called from a non-UI thread, this re-runs itself on the control's thread through
            // Invoke, because Visible may only be changed on that thread.
            if (InvokeRequired)
            {
                Delegate<bool> del = new Delegate<bool>(SetButtonVisible);
                Invoke(del, new object[] { value });
                return;
            }

            _lookupButton.Visible = value;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private Container components = null;
        private System.Windows.Forms.TextBox _entryField;
        private System.Windows.Forms.Button _lookupButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._entryField = new System.Windows.Forms.TextBox();
            this._lookupButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _entryField
            // 
            this._entryField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._entryField.Location = new System.Drawing.Point(0, 0);
            this._entryField.Name = "_entryField";
            this._entryField.Size = new System.Drawing.Size(258, 20);
            this._entryField.TabIndex = 0;
            this._entryField.TextChanged += new System.EventHandler(this.HandleEntryTextChanged);
            this._entryField.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleEntryKeyDown);
            this._entryField.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleEntryKeyPress);
            this._entryField.Enter += new System.EventHandler(this.HandleEntryEnter);
            // 
            // _lookupButton
            // 
            this._lookupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._lookupButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._lookupButton.Location = new System.Drawing.Point(260, 0);
            this._lookupButton.Name = "_lookupButton";
            this._lookupButton.Size = new System.Drawing.Size(24, 20);
            this._lookupButton.TabIndex = 1;
            this._lookupButton.TabStop = false;
            this._lookupButton.Text = "...";
            this._lookupButton.UseVisualStyleBackColor = true;
            this._lookupButton.Click += new System.EventHandler(this.HandleLookupClick);
            // 
            // QueriableEntryControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._lookupButton);
            this.Controls.Add(this._entryField);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "QueriableEntryControl";
            this.Size = new System.Drawing.Size(283, 20);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
 
 
       #endregion
    }
}
