/*
 * Runs the trial scan wizard step. The user reads a payment slip code line into a text box, and
 * pressing Enter parses it with ESR_Beleg. A valid line fills the read-only result boxes and shows
 * the congratulation group. An invalid one shows an error and resets the step through
 * InitialFirstDialog.
 */
using System;
using System.Drawing;

using System.Windows.Forms;

using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    public partial class TrialScanWizardStep : BaseDialog
    {
        public TrialScanWizardStep()
        {
            InitializeComponent();

            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbIntroductionText.Text = string.Format(lbIntroductionText.Text, ReaderContext.Instance.Model);
            lbImportantText.Text = string.Format(lbImportantText.Text, ReaderContext.Instance.Model);
            // Unknown languages fall back to the English sample image, the same one the designer
            // sets.
            switch (ReaderContext.Instance.Language)
            {
                case UserLanguage.English : 
                    pictureBox1.Image = ResourceImageAudio.ESR_En;
                    break;
                case UserLanguage.German:
                    pictureBox1.Image = ResourceImageAudio.ESR_De;
                    break;
                case UserLanguage.French:
                    pictureBox1.Image = ResourceImageAudio.ESR_Fr;
                    break;
                case UserLanguage.Italian :
                    pictureBox1.Image = ResourceImageAudio.ESR_It;
                    break;
                default:
                    pictureBox1.Image = ResourceImageAudio.ESR_En;
                    break;
            } 

            InitialFirstDialog();

        }

        /// <summary>
        /// Restores the waiting state: placeholder texts, hidden result group and reader image,
        /// visible arrow hint, and an empty, editable code line. It runs both at start and after a
        /// failed read.
        /// </summary>
        private void InitialFirstDialog()
        {
            tbAccount.Text = Resources.TestCenterNoAccount;
            tbAmount.Text = Resources.TestCenterNoAmount;
            tbRefNr.Text = Resources.TestCenterNoReferenceNo;

            imgCodeline.Visible = false;
            gbGratulation.Visible = false;

            pictureBox2.Visible = true;
            lbArrow.Visible = true;

            tbCodeline.ReadOnly = false;
            tbCodeline.Text = string.Empty;

        }

        private void tbCodeline_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return sent by Enter. Every other key just types into
            // the box.
            if (e.KeyChar == (char)13)
            {
                // Only InitialFirstDialog makes the box editable again, so after a successful read
                // the code line stays read-only.
                tbCodeline.ReadOnly = true;

                if (ReaderContext.Instance.ReaderType == ReaderType.PayPen || ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
                {
                    imgCodeline.ImageLocation =  ReaderSettings.GetSettingsPath("btPayPen.bmp");
                }

                ESR_Beleg esrBeleg = new ESR_Beleg();
                esrBeleg.LoadESR(tbCodeline.Text);

                if (esrBeleg.IsESR_OK())
                {
                    // For any type other than 0x82, the parsed account, reference and, when
                    // present, amount are shown. For 0x82, only the reference box changes, to the
                    // TestCenterReferenceNoRedPayment text, and the others keep their
                    // placeholders.
                    if (0x82 != esrBeleg.EsrTyp)
                    {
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
                    if (ReaderContext.Instance.ReaderType == ReaderType.PayPen || ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
                    {
                        imgCodeline.Visible = true;
                    }

                    gbGratulation.Visible = true;

                    pictureBox2.Visible = false;
                    lbArrow.Visible = false;

                    btnNext.Enabled = true;
                }
                else
                {
                    // The reader image shows only while the message box is open, because
                    // InitialFirstDialog hides it again. For reader types other than PayPen and
                    // PayPenWireless, no ImageLocation was set above.
                    imgCodeline.Visible = true;

                    pictureBox2.Visible = false;
                    lbArrow.Visible = false;

                    MessageBox.Show(Resources.TestCenterReadFailedText,
                        Resources.TestCenterReadFailedTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    InitialFirstDialog();

                }
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel, so OK is set explicitly here.
            DialogResult = DialogResult.OK;
            Close();    
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnSkipTrialScan_Click(object sender, EventArgs e)
        {
            // Skipping counts as success: it reuses btnNext_Click and closes with OK.
            btnNext_Click(sender, e);
        }
    }

}
