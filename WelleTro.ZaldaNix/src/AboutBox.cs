using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Configuration;
using WelleTro.Log;
using WelleTro.ZaldaNix.Properties;
using WelleTro.Shared.SELLAZAOnlineUpdate;

namespace WelleTro.ZaldaNix
{
    #region Class

    public partial class AboutBox : BaseDialog
    {
        #region Variables

        /// <summary>
        /// True while no update check is running. It is cleared just before the worker starts and
        /// set again when the run completes or right before Application.Exit. FormClosing waits
        /// until it is true.
        /// </summary>
        private BackgroundWorker worker = null;
        private bool bgWorkerExit = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutBox"/> class.
        /// </summary>
        public AboutBox()
        {
            this.InitializeComponent();

            // Set the title of the form.
            this.Text = String.Format(this.Text, ReaderContext.Instance.Model);

            // The label texts from the designer resources are format strings, and String.Format
            // puts the runtime value in place of their {0}.
            this.lbModel.Text = String.Format(this.lbModel.Text, ReaderContext.Instance.Model);
            this.lbFirmware.Text = String.Format(this.lbFirmware.Text, ReaderContext.Instance.FirmwareVersion);
            this.lbVersion.Text = String.Format(this.lbVersion.Text, AssemblyVersion);
            this.lbCfgVersion.Text = String.Format(this.lbCfgVersion.Text, ReaderContext.Instance.KrediSwCfgVersion);
            this.lbCopyright.Text = AssemblyCopyright;

            // Only the PortXL group keeps panel1 and the contact text from resources. All other
            // groups get the fixed contact text in label8.
            if (ReaderContext.Instance.ReaderGroup != ReaderGroup.PortXL)
            {
                // Hide OLU configuration displays
                panel1.Visible = false;
                label8.Text = "Example Vendor AG" + "\n" +
                             "Sample Street 1" + "\n" +
                             "0000 Sample Town" + "\n\n" +
                             "URL         http://www.vendor.example" + "\n" +
                             "Support    +00 00 000 00 00" + "\n" +
                             "E-Mail       support@vendor.example";
            }

            // With the button hidden, the update worker is never started for this reader type.
            if (ReaderContext.Instance.ReaderType == ReaderType.G515CheckCity)
            {
                // Hide OLU functionality
                btnCheckForUpdates.Visible = false;
            }

            // This must run before any click can reach OnCheckForUpdateClick, which uses the
            // worker without a null check.
            InitializeBackgoundWorker();

        }

        #endregion

        #region Public methods

        public String AssemblyVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        public String AssemblyProduct
        {
            get
            {

                // Returns an empty string when the attribute is absent. Otherwise the first
                // attribute found is used.
                object[] objCustomAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (objCustomAttributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)(objCustomAttributes[0])).Product;
            }
        }

        public String AssemblyCopyright
        {
            get
            {
                object[] objCustomAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (objCustomAttributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)(objCustomAttributes[0])).Copyright;
            }
        }

        public String AssemblyCompany
        {
            get
            {
                object[] objCustomAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (objCustomAttributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)(objCustomAttributes[0])).Company;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Handles the Click event of the OK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnOkClick(Object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the OnCheckForUpdateClick control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnCheckForUpdateClick(Object sender, EventArgs e)
        {
            // Show progress bar
            this.progressBar1.Visible = true;
            // Disable Update button and start check for update in background
            this.btnCheckForUpdates.Enabled = false;
            // Cleared before the start so that FormClosing waits for this run.
            // worker_RunWorkerCompleted sets it again.
            bgWorkerExit = false;
            // RunWorkerAsync throws InvalidOperationException while the worker is busy. The
            // disabled button keeps a second click from starting another run.
            this.worker.RunWorkerAsync();
        }

        #region Online Update Event handling

        /// <summary>
        /// Handles the event from OnlineUpdate.
        /// </summary>
        /// <param name="message">Event message (ignored because OLU dialog must be silent)</param>
        /// <param name="type">Message type</param>
        private void OnOnlineUpdateMessage(string message, EventLogEntryType type)
        {

        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Configures the backgound worker
        /// </summary>
        private void InitializeBackgoundWorker()
        {
            // Configuration of background worker
            this.worker = new BackgroundWorker();
            // Without this, CancelAsync in FormClosing would throw InvalidOperationException
            // instead of setting CancellationPending.
            worker.WorkerSupportsCancellation = true;
            this.worker.DoWork += new DoWorkEventHandler(Worker_DoWork);
            this.worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        /// <summary>
        /// Handles the DoWork event from worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Check for update task
            BackgroundWorker bw = sender as BackgroundWorker;
            // CheckForUpdate returns true in every path, so the first pass ends the loop and
            // e.Cancel stays false.
            bool checkCompleted = false;

            // Loops to allow the user to cancel.
            do
            {
                // The cast below expects e.Result to hold a Boolean.
                e.Result = this.CheckForUpdate();
                // Stop once the check has run without being cancelled
                if (!e.Cancel && ((bool)e.Result))
                {
                    checkCompleted = true;
                    break;
                }
            }
            while (!bw.CancellationPending);
            if (!checkCompleted)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event form worker
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"></param>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork has returned, whether it completed or was
            // cancelled. This releases the wait loop in FormClosing.
            this.btnCheckForUpdates.Enabled = true;
            this.bgWorkerExit = true;
        }

        /// <summary>
        /// Checks for software update on update-server
        /// used for waiting screen
        /// </summary>
        /// <returns></returns>
        private Boolean CheckForUpdate()
        {
            Boolean Result = true;

            // Subscribe to Update-Event for progress monitor
            WelleTro.Shared.SELLAZAOnlineUpdate.EventCenter.EventMessage += new WelleTro.Shared.SELLAZAOnlineUpdate.EventCenter.EventMessageHandler(OnOnlineUpdateMessage);

            // Create application info structure
            ApplicationInfo AppInfo = new ApplicationInfo();
            // These values identify this installation to OnlineUpdate and are taken unchanged from
            // ReaderContext.
            AppInfo.SetGUID(ReaderContext.Instance.ApplicationGUID);
            AppInfo.SetSoftwareProduct(ReaderContext.Instance.ProductFlag);
            AppInfo.SetPatchState(ReaderContext.Instance.PatchState);
            OnlineUpdate onlineUpdate = new OnlineUpdate(AppInfo);

            try
            {
                // Read configuration from config-file
                String UpdateURL = String.Empty;
                // AppSettings returns null for a missing key, and that null is passed on to
                // GetUpdate and CopyUpdateFilesToDestination.
                UpdateURL = ConfigurationManager.AppSettings["OnlineUpdateURL_Prod"];

                String lang = String.Empty;
                // Maps the reader language to a two-letter culture name. Any other language gives
                // "", which creates the invariant culture.
                switch (ReaderContext.Instance.Language)
                {
                    case UserLanguage.English:
                        lang = "en";
                        break;
                    case UserLanguage.French:
                        lang = "fr";
                        break;
                    case UserLanguage.German:
                        lang = "de";
                        break;
                    case UserLanguage.Italian:
                        lang = "it";
                        break;
                    default:
                        lang = "";
                        break;
                }
                // Sets the UI culture of this worker thread, so the Resources strings read further
                // down resolve in the reader language.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);

                // Look for update
                if (onlineUpdate.GetUpdate(UpdateURL))
                {
                    // Hide progress bar
                    Invoke((MethodInvoker)(() => this.progressBar1.Visible = false));
                    // The user confirms first. The files are copied only after this box is closed,
                    // and then the application exits.
                    MessageBox.Show(Resources.ALL_LOADED_RESTART, Resources.ONLINE_UPDATE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    
                    // Copy online update files
                    onlineUpdate.CopyUpdateFilesToDestination(UpdateURL);

                    // Set before Application.Exit, because exiting closes this form and
                    // FormClosing loops until this flag is true.
                    this.bgWorkerExit = true;

                    // Quit application, so that update is applied after restart by host-application.
                    // On the UI thread: called from this worker, Mono closed the forms but hung for
                    // about 45 s in its X driver before the process ended.
                    Invoke((MethodInvoker)Application.Exit);
                }
                else
                {
                    Invoke((MethodInvoker)(() => this.progressBar1.Visible = false));
                    MessageBox.Show(Resources.NO_UPDATES_AVAILABLE, Resources.ONLINE_UPDATE,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    Invoke((MethodInvoker)(() => this.Visible = true));
                }
            }
            catch (Exception exc)
            {
                // Hide progress bar
                Invoke((MethodInvoker)(() => this.progressBar1.Visible = false));
                // The message carries the full exception text, including the stack trace, through
                // the resource format string.
                String ErrorMsg = String.Format(Resources.OnlineUpdateServiceNotAvailable, exc.ToString());
                MessageBox.Show(ErrorMsg, Resources.ONLINE_UPDATE,
                                      MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                // The message box is always shown. The log entry is written only when the log file
                // is activated.
                if (ReaderContext.Instance.LogFileActivated)
                {
                    LogManager.Instance.WriteLogMsg(LogManager.LogLevel.Information, LogManager.LogType.Technical, ErrorMsg);
                }
            }

            // Unsubscribe from update event
            WelleTro.Shared.SELLAZAOnlineUpdate.EventCenter.EventMessage -= new WelleTro.Shared.SELLAZAOnlineUpdate.EventCenter.EventMessageHandler(OnOnlineUpdateMessage);
            // Failures are reported through message boxes, never through this return value.
            return Result;
        }

        /// <summary>
        /// Handles the FormClosing event of the AboutBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void AboutBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel background worker on closing the form
            if (this.worker.IsBusy)
            {
                // CancelAsync only sets CancellationPending. A check already running is not
                // interrupted, and DoWork sees the flag only after CheckForUpdate returns.
                this.worker.CancelAsync();
            }
            // RunWorkerCompleted is posted to this UI thread. DoEvents lets it run and set the
            // flag, otherwise this loop would never end. The flag is polled every 100 ms.
            while (!this.bgWorkerExit)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
        }
        #endregion

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    #endregion

}
