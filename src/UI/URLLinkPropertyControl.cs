namespace Dorveren.SunSystems.V4.UI
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;

	using System.Windows.Forms;

    using Dorveren.SunSystems.App.Model;
    using Dorveren.SunSystems.V4.Common.Model.Menu;
    using Dorveren.SunSystems.V4.Exceptions;
    using Dorveren.SunSystems.V4.Menu.Model;
    using Dorveren.SunSystems.V4.Model;
    using LansaRio.Common.GUI.FormValidation;

    public partial class URLLinkPropertyControl : BaseMenuItemPropertyControl
	{
		#region Constructors

		public URLLinkPropertyControl(
			SunSystems4MenuItem sunSystems4MenuItem,
            Locale preferredLocale,
            Locale defaultLocale,
			SunSystems4Controller sunSystems4Controller,
			Dorveren.SunSystems.App.ViewMode viewMode) :
			base(
			sunSystems4MenuItem,
			preferredLocale,
			defaultLocale,
			sunSystems4Controller,
			viewMode)
		{
			// Any icon type other than a custom bitmap throws before the child controls are
			// created.
			if (sunSystems4MenuItem.IconType != MenuIconType.CustomBitmap)
			{
				throw new NotSupportedException();
			}

			this.InitializeComponent();
		}

		#endregion Constructors

		protected override Image IconImage
		{
			get
			{
				return this._iconBox.Image;
			}

			set
			{
				this._iconBox.Image = value;
			}
		}

		protected override Image CategoryIconImage
		{
			get
			{
				return this._categoryIconBox.Image;
			}

			set
			{
				this._categoryIconBox.Image = value;
			}
		}

		/// <summary>
		/// The text setters here and below store the trimmed value, so " AB " is shown as "AB",
		/// while the getters return the box text unchanged.
		/// </summary>
		protected override string PrefixText
		{
			get
			{
				return this._prefixTbx.Text;
			}

			set
			{
				this._prefixTbx.Text = value.Trim();
			}
		}
		 
		protected override string SuffixText
		{
			get
			{
				return this._suffixTbx.Text;
			}
			
			set
			{
				this._suffixTbx.Text = value.Trim();
			}
		}

		protected override string SysLangPrefixText
		{
			get
			{
				return this._sysLangPrefixTbx.Text;
			}

			set
			{
				this._sysLangPrefixTbx.Text = value.Trim();
			}
		}

		protected override string SysLangSuffixText
		{
			get
			{
				return this._sysLangSuffixTbx.Text;
			}

			set
			{
				this._sysLangSuffixTbx.Text = value.Trim();
			}
		}
	
		protected override string TypeText
		{
			get
			{
				return this._typeTbx.Text;
			}

			set
			{
				this._typeTbx.Text = value.Trim();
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

		private void imageComboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Any change of combo selection is reported as a state change, with the combo box as
			// its source.
			this.FireStateChangedEvent(sender as Control);
		}

		private void _chgPicBtn_Click(object sender, EventArgs e)
		{
			Image iconImage = this.GetIconImage();

			// A null result from GetIconImage keeps the current icon and raises no state change.
			if (iconImage != null)
			{
				this._iconBox.Image = iconImage;
				this.FireStateChangedEvent(this._iconBox);
			}
		}
		
		#region BaseMenuItemPropertyControl Overrides

		public override void SaveContents()
		{
			base.SaveContents();
			this.UpdateComboBoxImage(this.imageComboBox1);

			Uri url = new Uri(this._urlLinkTbx.Text, UriKind.RelativeOrAbsolute);

			if (!url.IsAbsoluteUri)
			{
				url = new Uri("http://" + this._urlLinkTbx.Text);
			}

			this.SunSystems4MenuItem.Function.UrlLink = url;
		}

        protected override void FillContents()
        {
            base.FillContents();
            this.SetImageItems(this.imageComboBox1);

            this._urlLinkTbx.Text = this.SunSystems4MenuItem.Function.UrlLink == null ? "http://" : this.SunSystems4MenuItem.Function.UrlLink.ToString();

            // For new items only, both prefix boxes get the URL shortcut prefix, and only if
            // base.FillContents left them empty.
            if (this.ViewMode == Dorveren.SunSystems.App.ViewMode.New && string.IsNullOrEmpty(this._prefixTbx.Text))
            {
                this._prefixTbx.Text = SunSystems4MenuItem.URL_SHORTCUT_CODE_PREFIX;
            }

            if (this.ViewMode == Dorveren.SunSystems.App.ViewMode.New && string.IsNullOrEmpty(this._sysLangPrefixTbx.Text))
            {
                this._sysLangPrefixTbx.Text = SunSystems4MenuItem.URL_SHORTCUT_CODE_PREFIX;
            }
        }

        #endregion BaseMenuItemPropertyControl Overrides

        #region AbstractSunSystems4PropertyControl Overrides

        protected override void SetControlsStatus()
		{
			base.SetControlsStatus();
			// The prefix and type boxes are not switched here: the designer makes them read-only
			// in every mode.
			this._urlLinkTbx.ReadOnly = this.IsReadonly;
			this._nameTbx.ReadOnly = this.IsReadonly;
			this._sysLangNameTbx.ReadOnly = this.IsReadonly;
			this._suffixTbx.ReadOnly = this.IsReadonly;
			this._sysLangSuffixTbx.ReadOnly = this.IsReadonly;
			this._chgPicBtn.Visible = !this.IsReadonly;
			
			// Focus is only moved to the name box when it can be edited.
			if (!this._nameTbx.ReadOnly)
			{
				this._nameTbx.Focus();
			}

			this._categoryIconBox.Visible = !this.IsDesignerMode;
			this.imageComboBox1.Visible = this.IsDesignerMode;

			if (this.IsDesignerMode)
			{
				// In designer mode the combo box takes the category icon's grid cell and spans
				// four columns.
				TableLayoutPanelCellPosition position = this.tableLayoutPanel1.GetCellPosition(this._categoryIconBox);
				this.tableLayoutPanel1.Controls.Remove(this._categoryIconBox);
				this.tableLayoutPanel1.SetCellPosition(this.imageComboBox1, position);
				this.tableLayoutPanel1.SetColumnSpan(this.imageComboBox1, 4);
			}

			// System language fields are only shown in designer mode
			this.label7.Visible = this.IsDesignerMode;
			this._sysLangPrefixTbx.Visible = this.IsDesignerMode;
			this._sysLangSuffixTbx.Visible = this.IsDesignerMode;
			this.label2.Visible = this.IsDesignerMode;
			this._sysLangNameTbx.Visible = this.IsDesignerMode;           
         
			// Monitor Controls value changing for applying visual effect to indicate value being changed in this control
			this.MonitorForValidation(this._nameTbx);			
			this.MonitorForValidation(this._sysLangNameTbx);
			this.MonitorForValidation(this._suffixTbx);
			this.MonitorForValidation(this._urlLinkTbx);
			// The system-language suffix box is monitored only in designer mode, the only mode in
			// which it is shown.
			if (this.IsDesignerMode)
			{
				this.MonitorForValidation(this._sysLangSuffixTbx);
			}

            // Sets the button for the URL text already loaded, in addition to the TextChanged
            // handler.
            SetPreviewState();
		}

		protected override List<ValidationError> PerformValidation()
		{
			List<ValidationError> list = base.PerformValidation();

			base.ValidateEmptyError(list, this._sysLangNameTbx, this._nameTbx);
		
			// Suffixes are only required to be filled when the item is a shortcut.
			if (SunSystems4MenuItem.IsShortcut(this.SunSystems4MenuItem))
			{
				base.ValidateEmptyError(list, this._sysLangSuffixTbx, this._suffixTbx);
			}

			base.ValidateDuplicatedCodeError(list, _prefixTbx, _suffixTbx, PrefferredLocale);

			// The system-language code is checked for duplicates only in the Design view mode,
			// which is a separate check from IsDesignerMode.
			if (this.ViewMode == Dorveren.SunSystems.App.ViewMode.Design)
            {
				base.ValidateDuplicatedCodeError(list, _sysLangPrefixTbx, _sysLangSuffixTbx, DefaultLocale);
			}
	
			base.ValidateEmptyError(list, this._urlLinkTbx);
			
            try
            {
                // Repeats the conversion done in SaveContents and discards the result. Text that
                // would throw there is reported here as a format error instead.
                Uri url = new Uri(this._urlLinkTbx.Text, UriKind.RelativeOrAbsolute);

                if (!url.IsAbsoluteUri)
                {
                    url = new Uri("http://" + this._urlLinkTbx.Text);
                }
            }
            catch(UriFormatException)
            {
                list.Add(new ValidationError(this._urlLinkTbx, string.Format(Messages.URLLinkPropertyControl_bad_format_error, this._urlLinkTbx.Text)));
            }

			return list;
		}

		#endregion AbstractSunSystems4PropertyControl Overrides

        private void _urlLinkTbx_TextChanged(object sender, EventArgs e)
        {
            SetPreviewState();
        }

        private void SetPreviewState()
        {
            // Whitespace-only text disables the button as well as empty text does.
            this._previewBtn.Enabled = this._urlLinkTbx.Text != null && this._urlLinkTbx.Text.Trim() != string.Empty;
        }

        private void _previewBtn_Click(object sender, EventArgs e)
        {
            string url = this._urlLinkTbx.Text;

            try
            {
                // Double quotes are removed from the text and the whole URL is wrapped in quotes,
                // so it is passed to "iexplore" as a single argument; null text is passed as an
                // empty one.
                System.Diagnostics.Process.Start("iexplore", "\"" + (url ?? string.Empty).Replace("\"", string.Empty) + "\"");
            }
            catch (Exception ex)
            {
                // Any failure to start the process is rethrown with the URL attached.
                throw new URLLinkExecutionException(url, ex);
            }
        }

	} // URLLinkPropertyControl
} // Dorveren.SunSystems.V4.UI
