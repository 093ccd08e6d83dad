using System;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    /// <summary>
    /// Bluetooth step of the PayPen Wireless first-start wizard: the user plugs the Bluetooth
    /// receiver (USB stick) in. Next closes with OK (ZaldaNix then shows the pairing step),
    /// Cancel closes with Cancel (no pairing, the application ends).
    /// </summary>
    public partial class BTReceiverWizardStep : BaseDialog
    {
        public BTReceiverWizardStep()
        {
            InitializeComponent();

            // The designer texts are format strings with a {0} slot for the reader model.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbText.Text = string.Format(lbText.Text, ReaderContext.Instance.Model);

            HelpId = ReaderContext.Instance.HIDRegisterBluetooth;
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
