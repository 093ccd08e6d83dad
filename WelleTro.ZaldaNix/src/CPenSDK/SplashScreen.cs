using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace WelleTro.ZaldaNix.CPenSDK
{
    /// <summary>
    /// Borderless start-up window with the product name, the reader model, a status line and a
    /// progress bar. It runs on its own UI thread (a background thread with Application.Run), so it
    /// keeps painting while the caller's thread connects to the reader. All static members may be
    /// called from any thread, in any order: SetStatus and CloseForm do nothing when no splash
    /// screen is shown.
    /// </summary>
    public partial class SplashScreen : BaseDialog
    {
        #region static part

        private static readonly object syncRoot = new object();

        /// <summary>The splash thread, null while no splash screen is shown.</summary>
        private static Thread splashThread;

        /// <summary>The splash form, set once the splash thread has created it.</summary>
        private static SplashScreen splashForm;

        /// <summary>Status set before the form existed; the form shows it when it loads.</summary>
        private static string pendingStatus;
        private static int pendingSteps;

        /// <summary>
        /// Shows the splash screen on its own thread and returns once it is on screen (at most a
        /// few seconds). A second call while it is shown does nothing.
        /// </summary>
        public static void ShowSplashScreen()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            lock (syncRoot)
            {
                if (splashThread != null)
                {
                    return;
                }

                pendingStatus = null;
                pendingSteps = 0;

                // The splash thread starts with the default culture, so it gets the caller's
                // language for its resources.
                CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;

                Thread thread = new Thread(delegate() { RunSplash(uiCulture, culture, shown); });
                thread.Name = "SplashScreen";
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                splashThread = thread;
                thread.Start();
            }
            shown.WaitOne(5000, false);
        }

        /// <summary>
        /// Shows <paramref name="status"/> and moves the progress bar one step on.
        /// </summary>
        public static void SetStatus(string status)
        {
            SetStatus(status, true);
        }

        /// <summary>
        /// Shows <paramref name="status"/>. <paramref name="progressStep"/> says whether the status
        /// marks a new step of the start-up (the progress bar moves on) or only changes the text
        /// (the progress bar stays where it is).
        /// </summary>
        public static void SetStatus(string status, bool progressStep)
        {
            SplashScreen form;
            lock (syncRoot)
            {
                if (splashThread == null)
                {
                    return;
                }
                form = splashForm;
                if (form == null || !form.IsHandleCreated)
                {
                    // Not on screen yet: the form takes the status over when it loads.
                    pendingStatus = status;
                    if (progressStep)
                    {
                        pendingSteps++;
                    }
                    return;
                }
            }

            try
            {
                form.Invoke(new MethodInvoker(delegate() { form.ShowStatus(status, progressStep); }));
            }
            catch (Exception)
            {
                // The form is closing; a lost status line does not matter.
            }
        }

        /// <summary>
        /// Closes the splash screen and ends its thread. Does nothing if none is shown.
        /// </summary>
        public static void CloseForm()
        {
            SplashScreen form;
            Thread thread;
            lock (syncRoot)
            {
                form = splashForm;
                thread = splashThread;
                splashForm = null;
                splashThread = null;
                pendingStatus = null;
                pendingSteps = 0;
            }

            if (thread == null)
            {
                return;
            }

            if (form != null)
            {
                // A form whose window does not exist yet closes itself as soon as it is shown.
                form.closeRequested = true;
                try
                {
                    if (form.IsHandleCreated && !form.IsDisposed)
                    {
                        form.Invoke(new MethodInvoker(form.Close));
                    }
                }
                catch (Exception)
                {
                }
            }

            if (thread != Thread.CurrentThread)
            {
                thread.Join(3000);
            }
        }

        private static void RunSplash(CultureInfo uiCulture, CultureInfo culture, ManualResetEvent shown)
        {
            Thread.CurrentThread.CurrentUICulture = uiCulture;
            Thread.CurrentThread.CurrentCulture = culture;

            SplashScreen form = null;
            try
            {
                form = new SplashScreen();
                form.shownEvent = shown;

                lock (syncRoot)
                {
                    // CloseForm came before the form existed: it is not shown at all.
                    if (splashThread != Thread.CurrentThread)
                    {
                        return;
                    }
                    splashForm = form;
                }

                Application.Run(form);
            }
            catch (Exception)
            {
                // A splash screen that cannot be shown must not stop the program.
            }
            finally
            {
                shown.Set();
                lock (syncRoot)
                {
                    if (splashForm == form)
                    {
                        splashForm = null;
                    }
                    if (splashThread == Thread.CurrentThread)
                    {
                        splashThread = null;
                    }
                }
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }

        #endregion

        #region form

        private volatile bool closeRequested;
        private ManualResetEvent shownEvent;

        public SplashScreen()
        {
            InitializeComponent();

            // The model line is a format string with the reader model in {0}.
            lbModel.Text = string.Format(lbModel.Text, ReaderContext.Instance.Model);
        }

        private void SplashScreen_Load(object sender, EventArgs e)
        {
            string status;
            int steps;
            lock (syncRoot)
            {
                status = pendingStatus;
                steps = pendingSteps;
                pendingStatus = null;
                pendingSteps = 0;
            }

            for (int i = 0; i < steps; i++)
            {
                MoveProgress();
            }
            if (status != null)
            {
                lbStatus.Text = status;
            }
        }

        private void SplashScreen_Shown(object sender, EventArgs e)
        {
            if (closeRequested)
            {
                Close();
            }
            else
            {
                // Painted before ShowSplashScreen returns to its caller.
                Refresh();
            }
            if (shownEvent != null)
            {
                shownEvent.Set();
            }
        }

        /// <summary>
        /// Runs on the splash thread.
        /// </summary>
        private void ShowStatus(string status, bool progressStep)
        {
            if (progressStep)
            {
                MoveProgress();
            }
            lbStatus.Text = status;
            lbStatus.Refresh();
            pbProgress.Refresh();
        }

        /// <summary>
        /// The number of steps is not known beforehand, so each step covers a third of the
        /// remaining way: the bar keeps moving without ever running full.
        /// </summary>
        private void MoveProgress()
        {
            int remaining = pbProgress.Maximum - pbProgress.Value;
            pbProgress.Value += Math.Max(1, remaining / 3);
        }

        #endregion
    }
}
