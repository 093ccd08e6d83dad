/*
 * Runs the last wizard step, where the user picks a payable software entry for the reader model
 * held in the shared ReaderContext singleton. The constructor fills the model into the resource
 * texts and preselects the stored name. Finish writes the choice back to ReaderContext and closes
 * with OK.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using WelleTro.ZaldaNix.Properties;
using System.Diagnostics;
using System.IO;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    public partial class FinalWizardStep : BaseDialog
    {
        public FinalWizardStep()
        {
            InitializeComponent();

            Text = string.Format(Text, ReaderContext.Instance.Model); 
            lbIntroductionText.Text = string.Format(lbIntroductionText.Text, ReaderContext.Instance.Model);
            // The important text takes the model for two placeholders, {0} and {1}.
            lbImportantText.Text = string.Format(lbImportantText.Text, ReaderContext.Instance.Model, ReaderContext.Instance.Model);

            InitialFirstDialog();
        }

        private void InitialFirstDialog()
        {
            PeReConfig peReConfig= new PeReConfig();
            peReConfig.Load();
            // The combo box is sorted, so item positions follow sort order, not the order of
            // Kreditoren.
            cbPayableSoftware.Items.AddRange(peReConfig.Kreditoren);

            // Matches the stored name against each item's display text. With no match,
            // FindStringExact gives -1, which leaves nothing selected.
            cbPayableSoftware.SelectedIndex = cbPayableSoftware.FindStringExact(ReaderContext.Instance.KrediSwName1);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Kreditor kreditor =  cbPayableSoftware.SelectedItem as Kreditor;

            // PDF mit Erklärung anzeigen
            string helpPath = string.Empty;
            // With no selection, or an entry without a PDF name, the default help file is used.
            if (kreditor != null && kreditor.HelpPDFname != string.Empty)
            {
                helpPath = @"KrediSWHelp\" + kreditor.HelpPDFname;
            }
            else
            {
                helpPath = @"KrediSWHelp\PePenHelpDefault.pdf";
                }

                Process helpProcess = new Process();
                helpProcess.StartInfo.FileName = System.IO.Path.Combine(Application.StartupPath, helpPath);
                // A missing PDF is skipped without any message. Dispose only releases the Process
                // object.
                if (File.Exists(helpProcess.StartInfo.FileName))
                    helpProcess.Start();
                helpProcess.Dispose();
            }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            // With nothing selected the name is empty and the index -1.
            ReaderContext.Instance.KrediSwName1 = Convert.ToString(cbPayableSoftware.SelectedItem);
            // The stored index is a position in the sorted list. The preselection in
            // InitialFirstDialog relies on the name instead.
            ReaderContext.Instance.CurentKrediSw = cbPayableSoftware.SelectedIndex;

            // Only wireless readers see an extra notice, formatted with the model name, before the
            // dialog closes.
            if(ReaderContext.Instance.ReaderType == ReaderType.PayPenWireless)
            { 
                MessageBox.Show(string.Format(Resources.FirstStep3Finish, ReaderContext.Instance.Model),
                Resources.FirstStep3FinishTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Asterisk,
                MessageBoxDefaultButton.Button1);

            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }

}
