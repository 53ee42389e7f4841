/*
 * Supplies an owner-drawn combo box that draws ImageComboBoxItem entries with an image looked up
 * by key in its own ImageList, an optional colour and optional bold text, plus the item class that
 * carries those settings. OnDrawItem is the single drawing path: it paints background and focus,
 * then draws image and text for an ImageComboBoxItem, or plain text for any other object or for
 * the edit area. Text is always shifted right by the list's image width, so entries line up
 * whether or not they have an image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LansaRio.Common.Util.Logging;

namespace Dorveren.SunSystems.V4.UI
{
    public class ImageComboBox : ComboBox
    {
        /// <summary>
        /// Created with the field, so the lazy check in ImageList only matters if this is ever set
        /// to null.
        /// </summary>
        private ImageList imgs = new ImageList();

        public ImageComboBox()
        {
            // Owner drawing is required, otherwise the combo box never calls OnDrawItem.
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Images are found by key, so callers add them with keys matching
        /// ImageComboBoxItem.ImageIndex.
        /// </summary>
        public System.Windows.Forms.ImageList ImageList
        {
            get
            {
                if (imgs == null)
                {
                    imgs = new System.Windows.Forms.ImageList();
                }
                return imgs;
            }
        }

        /// <summary>
        /// With the default 16x16 image size, text starts 16 pixels right of the item's left edge
        /// in every branch.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // draw the background of the item.
            e.DrawBackground();
            e.DrawFocusRectangle();

            // check we are not drawing the text box element
            if (e.Index >= 0)
            {
                // check we can cast the item as a custom object
                if (Items[e.Index].GetType() == typeof(ImageComboBoxItem))
                {
                    ImageComboBoxItem obj = (ImageComboBoxItem)Items[e.Index];
                    // set the fore color according to the items property
                    Color fore = obj.ForeColor != System.Drawing.Color.FromKnownColor(KnownColor.Transparent) ? obj.ForeColor : e.ForeColor;
                    // set the font bold according to the objects property
                    Font font = obj.Bold ? new Font(e.Font, FontStyle.Bold) : e.Font;
                    // check the imageKey is not empty
                    if (!string.IsNullOrEmpty(obj.ImageIndex))
                    {
                        // check the given imageKey exists
                        int index = ImageList.Images.IndexOfKey(obj.ImageIndex);
                        // When the key is not in the list, neither image nor text is drawn for
                        // that item.
                        if (index != -1)
                        {
                            // draw the image first
                            ImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, index);
                            // draw the text with the image offset
                            e.Graphics.DrawString(obj.Text, font, new SolidBrush(fore), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top + 2);
                        }
                    }
                    else
                    {
                        // An item with no key still leaves the image-width gap before its text.
                        e.Graphics.DrawString(obj.Text, font, new SolidBrush(fore), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
                    }
                }
                else
                {
                    // Any other object is drawn with its ToString and the system colour and font.
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
                }
            }
            else
            {
                // the combo box draws an item for the text box element first
                e.Graphics.DrawString(this.Text, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + imgs.ImageSize.Width, e.Bounds.Top);
            }
            // Called last so DrawItem subscribers paint over the custom drawing.
            base.OnDrawItem(e);
        }
    }

    /// <summary>
    /// Plain data for one combo entry; ToString returns the text so the control shows it wherever
    /// it falls back to ToString.
    /// </summary>
    public class ImageComboBoxItem
    {

        private bool bold = false;
        private string imageIndex = null;
        /// <summary>
        /// Transparent is the "unset" value that OnDrawItem replaces with the system fore colour.
        /// </summary>
        private Color foreColor = System.Drawing.Color.FromKnownColor(KnownColor.Transparent);
        private object tag = null;
        private string text = null;

        public ImageComboBoxItem()
        {
        }

        public ImageComboBoxItem(string Text)
        {
            text = Text;
        }

        /// <summary>
        /// Each longer constructor chains to the shorter one, so unspecified settings keep the
        /// field defaults above.
        /// </summary>
        public ImageComboBoxItem(string Text, string ImageIndex)
            : this(Text)
        {
            imageIndex = ImageIndex;
        }

        public ImageComboBoxItem(string Text, string ImageIndex, bool Bold)
            : this(Text, ImageIndex)
        {
            bold = Bold;
        }

        public ImageComboBoxItem(string Text, string ImageIndex, bool Bold, Color ForeColor)
            : this(Text, ImageIndex, Bold)
        {
            foreColor = ForeColor;
        }

        public ImageComboBoxItem(string Text, string ImageIndex, bool Bold, Color ForeColor, object Tag)
            : this(Text, ImageIndex, Bold, ForeColor)
        {
            tag = Tag;
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        public bool Bold
        {
            get { return bold; }
            set { bold = value; }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Returns null when no text was given.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
