using System;
using System.IO.Ports;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WelleTro.ZaldaNix.Config;
using WelleTro.ZaldaNix.Properties;

namespace WelleTro.ZaldaNix
{
    /// <summary>
    /// Enthält den Anwendungseinstiegspunkt der SELLAZA-Server-Anwendung
    /// </summary>
    internal static class Program
    {
        private static Settings settings;

        private static FileStream instanceLock;

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung "CCX-Reader"
        /// </summary>
        /// <param name="args">Optionale Startparameter</param>
        [STAThread]
        private static void Main(string[] args)
        {
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Add the event handler for handling UI thread exceptions to the event.
            Application.ThreadException += Application_ThreadException;

            // Set the unhandled exception mode to force all Windows Forms errors to go through our handler.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            // Add the event handler for handling non-UI thread exceptions to the event. 
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            
            bool isFirstInstance;
            var readerType = ReaderType.Undefined;
            readerType = SettingWrapper.WrapGeneralReadertypeSetting(ReaderSettings.GetReaderSettingsFromExePath("general"));
            var readerText = string.Empty;
            if (readerType == ReaderType.G130)
            {
                readerText = "SELLAZA.G130";
            }
            else if (readerType == ReaderType.G515)
            {
                readerText = "SELLAZA.G515";
            }
            else
            {
                readerText = "SELLAZA.PayPen";
            }
            // The mutex name depends on the configured reader model, so one copy can run per
            // model. Any value other than G130 or G515, including Undefined, shares the PayPen
            // name.
            var mutex = new Mutex(true, readerText, out isFirstInstance);
            // Mono does not share named mutexes between processes, so a lock on a file of the
            // same name in the temp folder (held until the process ends) tells the copies apart.
            instanceLock = new FileStream(Path.Combine(Path.GetTempPath(), readerText + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try { instanceLock.Lock(0, 1); } catch (IOException) { isFirstInstance = false; }

            // A false flag means another process already owns the mutex for this model. This copy
            // only passes its argument on through the marker file and then exits.
            if (isFirstInstance == false)
            {
                if (args.Length > 0)
                {
                    if (args[0].Contains("/CCWinPay"))
                    {
                        // The marker file is how the running copy learns of a start request from
                        // the cashier software. Only its existence carries meaning, so it is
                        // created empty.
                        var tempPath = ReaderSettings.GetSettingsPath("StartCmdLine.xml");
                        File.Create(tempPath).Dispose();
                    }
                    else if (args[0].Contains("/Quit"))
                    {
                        var tempPath = ReaderSettings.GetSettingsPath("StartCmdLine.xml");
                        // A /Quit request withdraws the start request by removing the marker.
                        File.Delete(tempPath);
                    }
                }
                else
                {
                    // Started by hand with no arguments while a copy is running: the user is told,
                    // and nothing else changes.
                    var msg = string.Format(Resources.MutexText, readerText);
                    MessageBox.Show(msg, readerText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
                return; // SELLAZA Mutex exists --> exit here
            }
            
            // Mutex not exists --> start SELLAZA now !!!
            
            if (args.Length > 0)
            {
                if (args[0].Contains("/CCWinPay"))
                {
                    var tempPath = ReaderSettings.GetSettingsPath("StartCmdLine.xml");
                    // This is the same marker as in the second-copy branch. The flag additionally
                    // records that this start came from the cashier software rather than from a
                    // running copy.
                    File.Create(tempPath).Dispose();
                    ReaderContext.Instance.ProgramWasNotRunning = true;
                }
                else if (args[0].Contains("/Quit"))
                {
                    var tempPath = ReaderSettings.GetSettingsPath("StartCmdLine.xml");
                    File.Delete(tempPath);
                    // /Quit never starts the UI; it only clears the marker.
                    return;
                }
                else
                {
                    // Any other first argument is taken as a language code.
                    ReaderContext.Instance.LanguageFromCDMenu = args[0];
                }
            }
            else
            {
                // A manual start clears any marker left from an earlier run, so an old request
                // cannot look like a current one.
                var tempPath = ReaderSettings.GetSettingsPath("StartCmdLine.xml");
                if (File.Exists(tempPath))
                {
                    File.Delete(tempPath);
                }
            }

            ReaderContext.Instance.HelpPath = Path.Combine(Application.StartupPath, "HelpFiles");

            settings = new Settings();
            settings.ShowInTaskbar = false;

            try
            {
                Application.Run(settings);
                // This is reached only when Run returns normally. If Run throws, the mutex is not
                // released explicitly here.
                mutex.ReleaseMutex();
                
            }
            catch (Exception ex)
            {
                string strUserMsg = Exceptions.ToUserText(ex);
                string strFullMsg = Exceptions.ToText(ex, true);
                var dirPath = Application.UserAppDataPath;

                // UserAppDataPath ends in the version folder, so the log is kept one level up and
                // is shared across versions.
                if (dirPath.EndsWith(Application.ProductVersion))
                {
                    dirPath = Path.GetDirectoryName(dirPath);
                }

                dirPath = Path.Combine(dirPath, "LogReader.txt");
                // Each failure is appended after a new line, so earlier entries are kept.
                File.AppendAllText(dirPath, Environment.NewLine + strFullMsg);

                string strMsg = string.Format(Resources.StartFailed, strUserMsg, AppDomain.CurrentDomain.FriendlyName);
                MessageBox.Show(strMsg, Resources.StartFailedTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private static string ExceptionMsg(Exception ex)
        {
            Exception loopException = ex;
            StringBuilder msg = new StringBuilder();
            // Walks the InnerException chain. Depth i is prefixed by i arrows and a space, for
            // example "Outer\n-> Mid\n->-> Inner\n".
            for (int i = 0; loopException != null; i++, loopException = loopException.InnerException)
            {
                for (int j = 0; j < i; j++)
                {
                    msg.Append("->");
                }

                if (i >= 1)
                {
                    msg.Append(" ");
                }

                // An empty message falls back to the type name so that no level of the chain
                // prints blank.
                string message = String.IsNullOrEmpty(loopException.Message) ? loopException.GetType().ToString() : loopException.Message;
                msg.Append(message).Append("\n");
            }
            return msg.ToString();
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show("Reason: " + e.ExceptionObject, "UnhandledException", MessageBoxButtons.OK,
                MessageBoxIcon.Error);

        }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            MessageBox.Show("Reason: " + e.Exception, "ThreadException", MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        public static Settings GetMainForm()
        {
            return settings;
        }
    }
}
