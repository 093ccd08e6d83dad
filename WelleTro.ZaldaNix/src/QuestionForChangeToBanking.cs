using System.Drawing;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Asked when text read in text mode is a valid payment slip. Yes (DialogResult.Yes) makes
    /// CPenHost type the slip through the payee script and switch the pen to banking mode; No
    /// (DialogResult.No) types the text as read.
    /// </summary>
    public partial class QuestionForChangeToBanking : BaseDialog
    {
        public QuestionForChangeToBanking()
        {
            InitializeComponent();

            // The title is a format string with the reader model in {0}.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            imgQuestion.Image = SystemIcons.Question.ToBitmap();
        }
    }
}
