using System;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix.ConfigWizard
{
    /// <summary>
    /// Wizard question how the PayPen Wireless is to be connected: wireless through the Bluetooth
    /// receiver stick, or by the USB cable only. Next closes with OK and ZaldaNix reads
    /// <see cref="OperationMode"/>: only <see cref="ConfigWizard.OperationMode.BluetoothStick"/>
    /// runs the receiver and pairing steps. Cancel closes with Cancel and ends the application.
    /// </summary>
    public partial class AskBluethoothDesired : BaseDialog
    {
        public AskBluethoothDesired()
        {
            InitializeComponent();

            // The designer texts are format strings with a {0} slot for the reader model.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbQuestion.Text = string.Format(lbQuestion.Text, ReaderContext.Instance.Model);

            HelpId = ReaderContext.Instance.HIDRegisterBluetooth;
        }

        /// <summary>
        /// The connection the user chose; Bluetooth stick unless the USB cable option is checked.
        /// </summary>
        public OperationMode OperationMode
        {
            get
            {
                return rbUSBCable.Checked ? OperationMode.USBCable : OperationMode.BluetoothStick;
            }
            set
            {
                rbBluetoothStick.Checked = (value == OperationMode.BluetoothStick);
                rbUSBCable.Checked = (value == OperationMode.USBCable);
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

    /// <summary>
    /// How the PayPen Wireless is connected to the computer, as chosen in
    /// <see cref="AskBluethoothDesired"/>.
    /// </summary>
    public enum OperationMode
    {
        /// <summary>Wireless, through the Bluetooth receiver stick (pairing needed).</summary>
        BluetoothStick,
        /// <summary>By the USB cable only (no Bluetooth set-up).</summary>
        USBCable
    }
}
