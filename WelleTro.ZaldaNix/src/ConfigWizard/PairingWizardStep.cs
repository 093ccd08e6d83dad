using System;
using System.ComponentModel;
using System.Windows.Forms;

using WelleTro.ZaldaNix.CPenSDK;
using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    /// <summary>
    /// Pairing step of the PayPen Wireless first-start wizard. While the first start is Active,
    /// CPenCoreWrapper.Initialize skips its automatic search and pairing, so this step starts it:
    /// Pair runs CPenCoreWrapper.PairBTManualy on a background worker, the same call the Connect
    /// button of the Bluetooth settings tab makes. Next (enabled once a pairing run has ended)
    /// closes with OK, Cancel closes with Cancel; the window cannot be closed while pairing runs.
    /// </summary>
    public partial class PairingWizardStep : BaseDialog
    {
        private readonly ComponentResourceManager messages = new ComponentResourceManager(typeof(PairingWizardStep));

        public PairingWizardStep()
        {
            InitializeComponent();

            // The designer texts are format strings with a {0} slot for the reader model.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbText.Text = string.Format(lbText.Text, ReaderContext.Instance.Model);
            lbStatus.Text = string.Empty;
            progressBar.Visible = false;

            HelpId = ReaderContext.Instance.HIDRegisterBluetooth;
        }

        private void btnPair_Click(object sender, EventArgs e)
        {
            if (bwPairing.IsBusy)
            {
                return;
            }

            btnPair.Enabled = false;
            btnNext.Enabled = false;
            btnCancel.Enabled = false;
            progressBar.Visible = true;
            lbStatus.Text = string.Format(messages.GetString("msgPairingRunning"), ReaderContext.Instance.Model);
            Cursor = Cursors.AppStarting;

            bwPairing.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls. PairBTManualy searches and pairs
        /// the pen (through the USB cable when the pen is attached there) and takes several
        /// seconds.
        /// </summary>
        private void bwPairing_DoWork(object sender, DoWorkEventArgs e)
        {
            CPenCoreWrapper.PairBTManualy();
        }

        private void bwPairing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor = Cursors.Default;
            progressBar.Visible = false;
            btnPair.Enabled = true;
            btnCancel.Enabled = true;
            // Next is offered after a failed run too: the pen can still be paired later with the
            // Connect button of the Bluetooth settings tab.
            btnNext.Enabled = true;

            if (e.Error != null)
            {
                lbStatus.Text = string.Format(messages.GetString("msgPairingFailed"), ReaderContext.Instance.Model, e.Error.Message);
            }
            else if ((ReaderContext.Instance.ConnectionStatus & (int)ConnectionState.Bluetooth) == (int)ConnectionState.Bluetooth)
            {
                lbStatus.Text = string.Format(messages.GetString("msgPairingConnected"), ReaderContext.Instance.Model);
            }
            else
            {
                lbStatus.Text = string.Format(messages.GetString("msgPairingFinished"), ReaderContext.Instance.Model);
            }
            btnNext.Focus();
        }

        private void PairingWizardStep_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The worker must not outlive the dialog; the same notice as the settings' Connect
            // button is shown while pairing is still in progress.
            if (bwPairing.IsBusy)
            {
                e.Cancel = true;
                MessageBox.Show(Resources.FirstStep1ANext, Resources.FirstStep1NextTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
