using System;
using System.Drawing;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Modeless notice that the reader is not connected (Settings.DisplayReaderStatus shows it
    /// with Show). "Do not show this message again" stores DontShowMessageBox in the settings file,
    /// which Settings reads before offering the notice again.
    /// </summary>
    public partial class NoConnectionDlg : BaseDialog
    {
        public NoConnectionDlg()
        {
            InitializeComponent();

            // The title and the message are format strings with the reader model in {0}.
            Text = string.Format(Text, ReaderContext.Instance.Model);
            lbMessage.Text = string.Format(lbMessage.Text, ReaderContext.Instance.Model);
            imgWarning.Image = SystemIcons.Warning.ToBitmap();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void NoConnectionDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!chkDontShowAgain.Checked)
            {
                return;
            }

            ReaderContext.Instance.ShowMessageBox = false;
            try
            {
                ReaderSettings.SetSettingBool(ReaderSettings.GUISettingKeys.DontShowMessageBox, true);
            }
            catch (Exception)
            {
                // Without a settings file the choice holds for this session only.
            }
        }
    }
}
