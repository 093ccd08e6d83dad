/*
 * Holds one entry for ImageCombox: the shown text, an index into the combo's ImageList (-1 for
 * none) and any tag object.
 */
namespace System.Windows.Forms
{
    using System.Drawing;


    public class ImageComboxItem
    {
        /// <summary>
        /// With no setters, Mark stays false and ForeColor stays Transparent, so ImageCombox draws
        /// these items in normal weight and its default color.
        /// </summary>
        private bool mark = new bool();
        private Color forecolor = Color.FromKnownColor(KnownColor.Transparent);
        private object tag;
        private string text;
        /// <summary>
        /// With -1, ImageCombox draws the text at the row's left edge with no image.
        /// </summary>
        private int imageindex = -1;

        public ImageComboxItem()
        {

        }

        public ImageComboxItem(string text)
        {
            this.text = text;
        }

		public ImageComboxItem(string text, int imageIndex, object tag)
		{
			this.text=text;
			this.imageindex=imageIndex;
			this.tag=tag;
		}

        public Color ForeColor
        {
            get { return this.forecolor; }
        }

        public int ImageIndex
        {
            get { return this.imageindex; }
        }

        public bool Mark
        {
            get { return this.mark; }
        }

        public object Tag
        {
            get { return this.tag; }
        }

        public string Text
        {
            get { return this.text; }
        }

        public override string ToString()
        {
            return this.text;
        }
    }
}
