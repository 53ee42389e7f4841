/*
 * A fixed dialog lists the ten menu item images as 32-pixel large icons with the starting index
 * preselected. Selecting an item stores its index from the item's Tag. Double-click or OK closes
 * with DialogResult.OK, and Cancel closes with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dorveren.SunSystems.V4.Model;

namespace Dorveren.SunSystems.V4.UI
{
    /// <summary>
    /// Lets the user pick a menu item icon from the MenuItemImages set (indexes 0 to 9). The
    /// current index is selected when the form opens; OK returns the selected one.
    /// </summary>
    public class SelectIconsForm : Form
    {
        private const short ICON_COUNT = 10;

        private ListView _iconsList;
        private ImageList _images;
        private Button _okButton;
        private Button _cancelButton;
        private short _selectedIconIndex;

        public SelectIconsForm(int iconIndex)
        {
            _selectedIconIndex = (short)iconIndex;
            InitializeComponent();

            for (short index = 0; index < ICON_COUNT; index++)
            {
                // Takes the true image first, then the false one, and if both are null adds a
                // blank bitmap of the list's size, so image list positions always equal icon
                // indexes.
                Image image = MenuItemImages.GetImage(index, true) ?? MenuItemImages.GetImage(index, false);
                _images.Images.Add(image ?? new Bitmap(_images.ImageSize.Width, _images.ImageSize.Height));
                ListViewItem item = new ListViewItem(index.ToString(), index);
                // Must stay a boxed short, because the selection handler unboxes it with a cast to
                // short.
                item.Tag = index;
                item.Selected = index == iconIndex;
                _iconsList.Items.Add(item);
            }
        }

        /// <summary>
        /// The icon index picked; the index the form was opened with when none is selected.
        /// </summary>
        public short SelectedIconIndex
        {
            get { return _selectedIconIndex; }
        }

        private void InitializeComponent()
        {
            this._images = new ImageList();
            this._iconsList = new ListView();
            this._okButton = new Button();
            this._cancelButton = new Button();
            this.SuspendLayout();
            // 
            // _images
            // 
            this._images.ImageSize = new Size(32, 32);
            this._images.ColorDepth = ColorDepth.Depth32Bit;
            // 
            // _iconsList
            // 
            this._iconsList.LargeImageList = this._images;
            this._iconsList.MultiSelect = false;
            this._iconsList.HideSelection = false;
            this._iconsList.View = View.LargeIcon;
            this._iconsList.Location = new Point(8, 8);
            this._iconsList.Size = new Size(300, 160);
            this._iconsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._iconsList.SelectedIndexChanged += new EventHandler(this.IconsList_SelectedIndexChanged);
            this._iconsList.DoubleClick += new EventHandler(this.IconsList_DoubleClick);
            // 
            // _okButton
            // 
            this._okButton.Text = "OK";
            this._okButton.DialogResult = DialogResult.OK;
            this._okButton.Location = new Point(152, 176);
            this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // _cancelButton
            // 
            this._cancelButton.Text = "Cancel";
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(233, 176);
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // SelectIconsForm
            // 
            this.AcceptButton = this._okButton;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(316, 208);
            this.Controls.Add(this._iconsList);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Icon";
            this.ResumeLayout(false);
        }

        private void IconsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared; with nothing selected the last
            // index is kept.
            if (_iconsList.SelectedItems.Count > 0)
            {
                _selectedIconIndex = (short)_iconsList.SelectedItems[0].Tag;
            }
        }

        private void IconsList_DoubleClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
