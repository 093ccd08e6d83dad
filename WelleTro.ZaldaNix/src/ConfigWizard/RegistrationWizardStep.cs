using System;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    /// <summary>
    /// Registration question. The result is read by ZaldaNix.RegisterPayPen:
    /// Yes (Register now) opens the registration page; No (Later), and Cancel from the window's
    /// close box, mark the reader NotRegistered, so it is asked again after 10 days; Ignore
    /// (Don't ask again) marks it RegistrationNever, so it is never asked again.
    /// </summary>
    public partial class RegistrationWizardStep : BaseDialog
    {
        public RegistrationWizardStep()
        {
            InitializeComponent();

            // The designer texts are format strings: {0} is the reader model, in the serial
            // number label the serial number (refreshed by the caller just before).
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbTitle.Text = string.Format(lbTitle.Text, ReaderContext.Instance.Model);
            lbText.Text = string.Format(lbText.Text, ReaderContext.Instance.Model);

            string serialNumber = ReaderContext.Instance.SerialNumber;
            if (string.IsNullOrEmpty(serialNumber))
            {
                lbSerialNumber.Visible = false;
            }
            else
            {
                lbSerialNumber.Text = string.Format(lbSerialNumber.Text, serialNumber);
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void btnLater_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.No;
            Close();
        }

        private void btnNever_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Ignore;
            Close();
        }
    }
}
