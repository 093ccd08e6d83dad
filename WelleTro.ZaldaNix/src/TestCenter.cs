using System;
using System.Drawing;
using System.Windows.Forms;

using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Test Center, opened modal from the tray menu. While it is open (Settings sets
    /// ReaderContext.TestCenterIsRunning around ShowDialog) the reader types each complete code line
    /// followed by Enter into the focused field; Enter shows the slip's account, amount and
    /// reference number, parsed the same way as in the trial scan of the first-start wizard.
    /// </summary>
    public partial class TestCenter : BaseDialog
    {
        /// <summary>
        /// Set after Enter has ended a line; the next character typed starts a new line, so one
        /// scan after another can be tested without clearing the field.
        /// </summary>
        private bool lineComplete;

        public TestCenter()
        {
            InitializeComponent();

            // The title and the introduction are format strings with the reader model in {0}.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbIntroductionText.Text = string.Format(lbIntroductionText.Text, ReaderContext.Instance.Model);
            HelpId = ReaderContext.Instance.HIDTestCenter;

            // Only the pen readers have a scan image to show; for the others the form closes up
            // over its place (the Close button is anchored to the bottom).
            if (!IsPenReader)
            {
                ClientSize = new Size(ClientSize.Width, ClientSize.Height - (btnClose.Top - imgCodeline.Top));
            }

            ResetResult();
            ActiveControl = tbCodeline;
        }

        private static bool IsPenReader
        {
            get
            {
                return ReaderContext.Instance.ReaderType == ReaderType.PayPen || ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless;
            }
        }

        /// <summary>
        /// Placeholder texts in the result fields and no code line image.
        /// </summary>
        private void ResetResult()
        {
            tbAccount.Text = Resources.TestCenterNoAccount;
            tbAmount.Text = Resources.TestCenterNoAmount;
            tbRefNr.Text = Resources.TestCenterNoReferenceNo;

            imgCodeline.Visible = false;
        }

        private void tbCodeline_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is Enter, which ends a scanned code line.
            if (e.KeyChar == (char)13)
            {
                e.Handled = true;
                lineComplete = true;
                ShowResult(tbCodeline.Text);
            }
            else if (lineComplete && !char.IsControl(e.KeyChar))
            {
                // First character of the next scan: the previous line and its result go.
                lineComplete = false;
                tbCodeline.Clear();
                ResetResult();
            }
        }

        /// <summary>
        /// Parses the code line with ESR_Beleg and fills the result fields as TrialScanWizardStep
        /// does; an invalid line gives the read-failed message.
        /// </summary>
        private void ShowResult(string codeline)
        {
            ResetResult();

            bool penReader = IsPenReader;
            if (penReader)
            {
                // The pen writes the image of each scan to this file; it is loaded afresh for
                // every line.
                imgCodeline.ImageLocation = null;
                imgCodeline.ImageLocation = ReaderSettings.GetSettingsPath("btPayPen.bmp");
            }

            ESR_Beleg esrBeleg = new ESR_Beleg();
            esrBeleg.LoadESR(codeline);

            if (esrBeleg.IsESR_OK())
            {
                // Slips of type 0x82 show a fixed reference text instead of account, reference
                // and amount.
                if (0x82 != esrBeleg.EsrTyp)
                {
                    // The amount box keeps its placeholder text when the slip carries no amount.
                    if (esrBeleg.AmountExist)
                    {
                        tbAmount.Text = esrBeleg.Betrag;
                    }
                    tbAccount.Text = esrBeleg.TeilnehmerNrFormat;
                    tbRefNr.Text = esrBeleg.ReferenzNrFormat;
                }
                else
                {
                    tbRefNr.Text = Resources.TestCenterReferenceNoRedPayment;
                }
                imgCodeline.Visible = penReader;
            }
            else
            {
                imgCodeline.Visible = penReader;

                MessageBox.Show(this,
                    Resources.TestCenterReadFailedText,
                    Resources.TestCenterReadFailedTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }

            tbCodeline.Focus();
            tbCodeline.SelectionStart = tbCodeline.Text.Length;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
