using System;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Correction dialog for a code line that failed the check: shows the scanned image and the
    /// line read, and lets the user edit the line. The callers set CodelineToEdit and ImageDir,
    /// prepare the dialog with ShowCodlineDialog, open it with ShowDialog and read CodelineToEdit
    /// back afterwards (also after Cancel). OK means "check the edited line again", Cancel ends the
    /// retries.
    /// </summary>
    public partial class ShowCodline : BaseDialog
    {
        /// <summary>
        /// Title format from the resources: {0} = reader model, {1} = attempt number (1..3).
        /// Kept apart so that preparing the dialog twice does not format an already formatted text.
        /// </summary>
        private readonly string titleFormat;

        private string imageDir = string.Empty;

        public ShowCodline()
        {
            InitializeComponent();

            titleFormat = Text;
            HelpId = ReaderContext.Instance.HIDShowCodeline;
        }

        /// <summary>
        /// The code line shown for editing; after the dialog has closed it holds the line as the
        /// user left it.
        /// </summary>
        public string CodelineToEdit
        {
            get { return tbCodeline.Text; }
            set { tbCodeline.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Full path of the scanned image shown above the code line. An empty path shows no image.
        /// </summary>
        public string ImageDir
        {
            get { return imageDir; }
            set { imageDir = value ?? string.Empty; }
        }

        /// <summary>
        /// Prepares the dialog for attempt <paramref name="tryNumber"/> (1-based) with the current
        /// reader model in the title. Returns false only if the dialog could not be prepared.
        /// </summary>
        public bool ShowCodlineDialog(int tryNumber)
        {
            return ShowCodlineDialog(ReaderContext.Instance.Model, tryNumber);
        }

        /// <summary>
        /// Prepares the dialog for attempt <paramref name="tryNumber"/> (1-based) of the reader
        /// <paramref name="model"/>: title, image and code line. It does not show the dialog; the
        /// caller opens it with ShowDialog. Returns false only if the dialog could not be prepared.
        /// </summary>
        public bool ShowCodlineDialog(string model, int tryNumber)
        {
            try
            {
                Text = string.Format(titleFormat, model, tryNumber);

                // A missing or unreadable image must not keep the user from correcting the line:
                // the PictureBox then shows its error image.
                if (imageDir != string.Empty)
                {
                    try
                    {
                        imgCodeline.ImageLocation = imageDir;
                    }
                    catch (Exception)
                    {
                    }
                }

                ActiveControl = tbCodeline;
                tbCodeline.SelectionStart = tbCodeline.Text.Length;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
