/*
 * Edits a menu item that opens a file, mapping the base property editor's abstract text and image
 * properties onto this control's text boxes and picture boxes. The base class drives the flow:
 * FillContents loads the form, SetControlsStatus sets read-only state, visibility and validation
 * monitoring, PerformValidation collects errors, and SaveContents writes values back. Each
 * override calls its base version first. The file path is the one value handled only here, read
 * from and written to the menu item's function executable name. Designer mode swaps the category
 * picture for an image combo box and shows the system-language name, prefix and suffix fields.
 */
using System;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Menu.Model;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.V4.Model;
using Dorveren.SunSystems.V4.Common.Model.Menu;
using Dorveren.SunSystems.App;
using System.Collections.Generic;
using System.Drawing;
using LansaRio.Common.GUI.FormValidation;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// <b>Summary:</b>   Property editor for menu items that link to a file.
    /// </summary>
    public partial class FileLinkPropertyControl : BaseMenuItemPropertyControl
    {
        #region Constructors

        /// <summary>
        /// The item type is checked after the base constructor has run but before
        /// InitializeComponent, so an item whose icon type is not FileLink raises
        /// NotSupportedException and no child controls are built for it.
        /// </summary>
        public FileLinkPropertyControl(SunSystems4MenuItem sunSystems4MenuItem, Locale preferredLocale, Locale defaultLocale, SunSystems4Controller sunSystems4Controller, ViewMode viewMode)
            : base(sunSystems4MenuItem, preferredLocale, defaultLocale, sunSystems4Controller, viewMode)
        {
            if (sunSystems4MenuItem.IconType != MenuIconType.FileLink)
            {
                throw new NotSupportedException();
            }

            InitializeComponent();
        }
        #endregion Constructors

        #region Properties

        protected override System.Drawing.Image IconImage
        {
            get
            {
                return _iconBox.Image;
            }
            set
            {
                _iconBox.Image = value;
            }
        }

        protected override System.Drawing.Image CategoryIconImage
        {
            get
            {
                return _categoryIconBox.Image;
            }
            set
            {
                _categoryIconBox.Image = value;
            }
        }

        /// <summary>
        /// Each text setter trims the value before storing it, so a value must not be null; the
        /// getters return the box text as it stands, untrimmed if the user typed spaces.
        /// </summary>
        protected override string PrefixText
        {
            get
            {
                return _prefixTbx.Text;
            }
            set
            {
                _prefixTbx.Text = value.Trim();
            }
        }

        protected override string SuffixText
        {
            get
            {
                return _suffixTbx.Text;
            }
            set
            {
                _suffixTbx.Text = value.Trim();
            }
        }

        protected override string SysLangPrefixText
        {
            get
            {
                return _sysLangPrefixTbx.Text;
            }
            set
            {
                _sysLangPrefixTbx.Text = value.Trim();
            }
        }

        protected override string SysLangSuffixText
        {
            get
            {
                return _sysLangSuffixTbx.Text;
            }
            set
            {
                _sysLangSuffixTbx.Text = value.Trim();
            }
        }

        protected override string TypeText
        {
            get
            {
                return _typeTbx.Text;
            }
            set
            {
                _typeTbx.Text = value.Trim();
            }
        }

        protected override string ItemName
        {
            get
            {
                return this._nameTbx.Text;
            }
            set
            {
                this._nameTbx.Text = value.Trim();
            }
        }

        protected override string SysName
        {
            get
            {
                return this._sysLangNameTbx.Text;
            }
            set
            {
                this._sysLangNameTbx.Text = value.Trim();
            }
        }
        #endregion Properties

        #region Event handlers

        private void imageComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            FireStateChangedEvent(sender as Control);
        }

        /// <summary>
        /// GetIconImage returns null when no image is chosen; in that case the icon stays unchanged
        /// and no state-changed event fires.
        /// </summary>
        private void _chgPicBtn_Click(object sender, EventArgs e)
        {
            Image image = GetIconImage();

            if (image != null)
            {
                _iconBox.Image = image;

                FireStateChangedEvent(_iconBox);
            }
        }
        #endregion Event handlers

        #region Public method

        /// <summary>
        /// The SaveContents method retrieves control data and places it in the 
        /// relevent data objects 
        /// </summary>
        public override void SaveContents()
        {
            // Base saving runs first, then the combo box's chosen image is stored, then the path
            // text is written straight into the function's executable name without trimming.
            base.SaveContents();
            this.UpdateComboBoxImage(imageComboBox1);

            // Save the ExecutableName to the MenuItem ExecutableName...
            this.SunSystems4MenuItem.Function.ExecutableName = _filePathTbx.Text;
        }
        #endregion

        #region Implementation

        protected override void FillContents()
        {
            base.FillContents();

            this.SetImageItems(imageComboBox1);

            // Only a new item with an empty prefix box gets the file shortcut prefix; existing
            // items keep their current prefix.
            if (this.ViewMode == ViewMode.New && String.IsNullOrEmpty(_prefixTbx.Text))
            {
                _prefixTbx.Text = SunSystems4MenuItem.FILE_SHORTCUT_CODE_PREFIX;
            }
            if (this.ViewMode == ViewMode.New && String.IsNullOrEmpty(_sysLangPrefixTbx.Text))
            {
                _sysLangPrefixTbx.Text = SunSystems4MenuItem.FILE_SHORTCUT_CODE_PREFIX;
            }
            _filePathTbx.Text = this.SunSystems4MenuItem.Function.ExecutableName;
        }

        protected override void SetControlsStatus()
        {
            base.SetControlsStatus();

            // control initialization
            this._nameTbx.ReadOnly = this.IsReadonly;
            this._sysLangNameTbx.ReadOnly = this.IsReadonly;
            _suffixTbx.ReadOnly = IsReadonly;
            _sysLangSuffixTbx.ReadOnly = IsReadonly;
            this._chgPicBtn.Visible = !this.IsReadonly;

            this._filePathTbx.ReadOnly = this.IsReadonly;
            this._pickFileBtn.Visible = !this.IsReadonly;

            // Focus goes to the name box only when it is editable, so read-only views do not place
            // the caret there.
            if (!this._nameTbx.ReadOnly)
            {
                this._nameTbx.Focus();
            }

            this._categoryIconBox.Visible = !base.IsDesignerMode;
            this.imageComboBox1.Visible = base.IsDesignerMode;
            // In designer mode the category picture is removed from the grid and the combo box
            // takes its cell, (1, 3) in the designer layout, widened to four columns so it fills
            // the row the picture and combo shared.
            if (base.IsDesignerMode)
            {
                TableLayoutPanelCellPosition position = this.tableLayoutPanel1.GetCellPosition(this._categoryIconBox);
                this.tableLayoutPanel1.Controls.Remove(this._categoryIconBox);
                this.tableLayoutPanel1.SetCellPosition(this.imageComboBox1, position);
                this.tableLayoutPanel1.SetColumnSpan(this.imageComboBox1, 4);
            }

            // The system-language label, name box and prefix and suffix boxes appear only in
            // designer mode.
            label7.Visible = base.IsDesignerMode;
            _sysLangPrefixTbx.Visible = base.IsDesignerMode;
            _sysLangSuffixTbx.Visible = base.IsDesignerMode;
            label2.Visible = base.IsDesignerMode;
            _sysLangNameTbx.Visible = base.IsDesignerMode;

            base.MonitorForValidation(_nameTbx);
            base.MonitorForValidation(_sysLangNameTbx);

            base.MonitorForValidation(_suffixTbx);
            base.MonitorForValidation(_filePathTbx);
            // The system-language suffix is monitored only when it is visible, in designer mode.
            if (base.IsDesignerMode)
            {
                base.MonitorForValidation(_sysLangSuffixTbx);
            }
        }

        /// <summary>
        /// Errors from the base class come first, then checks in a fixed order: name pair, suffix
        /// pair for shortcut items only, code uniqueness for the preferred locale, then for the
        /// default locale in designer mode only, and finally a non-empty file path.
        /// </summary>
        protected override List<ValidationError> PerformValidation()
        {
            List<ValidationError> errors = base.PerformValidation();

            ValidateEmptyError(errors, this._sysLangNameTbx, this._nameTbx);

            if( SunSystems4MenuItem.IsShortcut(base.SunSystems4MenuItem))
            {
                base.ValidateEmptyError(errors, _sysLangSuffixTbx, _suffixTbx);
            }
            ValidateDuplicatedCodeError(errors, _prefixTbx, _suffixTbx, base.PrefferredLocale);
            if (base.IsDesignerMode)
            {
                ValidateDuplicatedCodeError(errors, _sysLangPrefixTbx, _sysLangSuffixTbx, base.DefaultLocale);
            }

            ValidateEmptyError(errors, this._filePathTbx);

            return errors;
        }

        private void _pickFileBtn_Click(object sender, EventArgs e)
        {
            string file = string.Empty;

            // On cancel PickFile returns false and the path box keeps its previous text.
            if (this.PickFile(ref file))
            {
                this._filePathTbx.Text = file;
            }
        }

        /// <summary>
        /// Returns true and sets file only when the dialog closes with OK; otherwise file keeps the
        /// caller's value. RestoreDirectory makes the dialog put the process's current directory
        /// back after browsing, and the finally block disposes the dialog even if ShowDialog
        /// throws.
        /// </summary>
        private bool PickFile(ref string file)
        {
            OpenFileDialog fileDlg = new OpenFileDialog();

            try
            {
                fileDlg.RestoreDirectory = true;

                DialogResult result = fileDlg.ShowDialog(this);

                bool fileOpened = (DialogResult.OK == result);

                if (fileOpened)
                {
                    file = fileDlg.FileName;
                }

                return fileOpened;
            }
            finally
            {
                fileDlg.Dispose();
            }
        }
        #endregion Implementation
    }
}
