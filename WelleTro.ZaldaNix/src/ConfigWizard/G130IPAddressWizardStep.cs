using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    /// <summary>
    /// First-start step of the G130IP: asks the IP address of the reader, prefilled with
    /// ReaderContext.Instance.GiromatIP. OK stores the entered address there and closes with OK,
    /// but only when it passes the same check as the Settings dialog; Cancel closes with Cancel
    /// and leaves the address as it was. ZaldaNix then creates the reader host, which connects
    /// to ReaderContext.Instance.GiromatIP.
    /// </summary>
    public partial class G130IPAddressWizardStep : BaseDialog
    {
        /// <summary>
        /// The IPv4 pattern of the Settings dialog's check for the G130IP
        /// (Settings.CheckSelectedSettings), so the wizard accepts the same addresses.
        /// </summary>
        private static readonly Regex IPPattern = new Regex(@"\b(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b");

        private readonly ComponentResourceManager messages = new ComponentResourceManager(typeof(G130IPAddressWizardStep));

        public G130IPAddressWizardStep()
        {
            InitializeComponent();

            // The designer texts are format strings with a {0} slot for the reader model.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbText.Text = string.Format(lbText.Text, ReaderContext.Instance.Model);

            tbIPAddress.Text = ReaderContext.Instance.GiromatIP ?? string.Empty;

            HelpId = ReaderContext.Instance.HIDRegisterG130IP;
        }

        /// <summary>
        /// The address as entered, without surrounding blanks.
        /// </summary>
        public string IPAddress
        {
            get { return tbIPAddress.Text.Trim(); }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string ip = IPAddress;
            string errorMessage = null;

            if (ip.Length < 1)
            {
                errorMessage = messages.GetString("msgIPEmpty");
            }
            else if (!IPPattern.IsMatch(ip))
            {
                errorMessage = messages.GetString("msgIPInvalid");
            }

            if (errorMessage != null)
            {
                // The dialog stays open so the user can correct the address.
                MessageBox.Show(errorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                tbIPAddress.Focus();
                tbIPAddress.SelectAll();
                return;
            }

            ReaderContext.Instance.GiromatIP = ip;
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
