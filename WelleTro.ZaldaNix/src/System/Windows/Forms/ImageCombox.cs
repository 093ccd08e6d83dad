/*
 * Extends ComboBox so each entry can show an icon beside its text. Fixed owner drawing routes
 * every row through OnDrawItem, which takes an ImageComboxItem's ImageIndex into the shared
 * ImageList, draws that image at the left edge and the text after it. Items of other types fall
 * back to ToString. SelectItemByReaderType and GetIconByIndex read the same items and list, so
 * item indices must stay valid for whatever ImageList is assigned.
 */
namespace System.Windows.Forms
{
    using System.Drawing;

    using WelleTro.ZaldaNix;

    /// <summary>
    /// Eine Image Combo Box wird um Symbole bereichert.
    /// </summary>
    public class ImageCombox : ComboBox
    {
        #region Public Properties

        public ImageList ImageList
        {
            get
            {
                return this.imageList;
            }
            set
            {
                this.imageList = value;
            }
        }

        #endregion

        private ImageList imageList = new ImageList();

        #region ImageComboBox-Methoden

        public ImageCombox()
        {
            // Without owner drawing, OnDrawItem is never called and no icons appear.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        /// <summary>
        /// Index -1 means no image and yields null; any other index must lie inside the image list.
        /// </summary>
        private Image GetImageByIndex(int index)
        {
            if (index == -1)
                return null;
            return this.imageList.Images[index];
        }

        /// <summary>
        /// Selects the first item whose tag matches readerType; if none matches, the selection
        /// stays unchanged. Every item must be an ImageComboxItem whose Tag is a
        /// ReaderTypeSpecification, since the loop casts each one.
        /// </summary>
        public void SelectItemByReaderType(ReaderType readerType)
        {
            int i = 0;
            foreach (ImageComboxItem item in base.Items)
            {
                ReaderTypeSpecification readerSpec = item.Tag as ReaderTypeSpecification;
                if (readerSpec.ReaderType == readerType)
                {
                    this.SelectedIndex = i;
                    break;
                }
                i++;
            }
        }

        public Icon GetIconByIndex(int index)
        {
            // For -1 this returns null; otherwise the stored image is taken as a Bitmap and turned
            // into a new icon handle.
            Image image = this.GetImageByIndex(index);
            if (image != null)
                return Icon.FromHandle(((Bitmap)image).GetHicon());
            else 
                return null;

        }

        #endregion

        #region ImageCombox-Events

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            //Im Eingabefeld ist Index = -1
            if (e.Index < 0)
            {
                // Index -1 is the edit portion: its text is indented by the image width to line up
                // with the listed entries.
                e.Graphics.DrawString(this.Text, e.Font, new SolidBrush(e.ForeColor),
                                    e.Bounds.Left + this.imageList.ImageSize.Width,
                                    e.Bounds.Top);
            }
            else
            {
                if (this.Items[e.Index].GetType() == typeof(ImageComboxItem))
                {
                    ImageComboxItem imageComboItem = (ImageComboxItem)Items[e.Index];
                    // Transparent is the item's default and means it has no color of its own, so
                    // the control's forecolor is used instead.
                    Color foreColor = (imageComboItem.ForeColor !=
                        System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Transparent)) ?
                        imageComboItem.ForeColor : e.ForeColor;

                    Font font = (imageComboItem.Mark) ? new Font(e.Font, FontStyle.Bold) : e.Font;

                    if (imageComboItem.ImageIndex != -1)
                    {
                        this.ImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, imageComboItem.ImageIndex);
                        e.Graphics.DrawString(imageComboItem.Text, font, new SolidBrush(foreColor),
                                e.Bounds.Left + this.imageList.ImageSize.Width,
                                e.Bounds.Top + 3);
                    }
                    else
                    {
                        e.Graphics.DrawString(imageComboItem.Text, font, new SolidBrush(foreColor),
                                e.Bounds.Left,
                                e.Bounds.Top + 3);
                    }

                }
                else
                {
                    // Items of other types are drawn by ToString with no image, but indented to
                    // line up with rows that have one.
                    e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor),
                                            e.Bounds.Left + this.imageList.ImageSize.Width,
                                            e.Bounds.Top);
                }
            }
            base.OnDrawItem(e);

        }
        #endregion
    }
}
