using System;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    /// <summary>
    /// First step of the PayPen Wireless first-start wizard: the user plugs the pen into a USB
    /// port. Next closes with OK (the wizard goes on), Cancel closes with Cancel (ZaldaNix then
    /// ends the application).
    /// </summary>
    public partial class PayPenUSBWizardStep : BaseDialog
    {
        public PayPenUSBWizardStep()
        {
            InitializeComponent();

            // The designer texts are format strings with a {0} slot for the reader model.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbText.Text = string.Format(lbText.Text, ReaderContext.Instance.Model);

            HelpId = ReaderContext.Instance.HIDPayPenWireless;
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
