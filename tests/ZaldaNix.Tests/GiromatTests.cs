using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelleTro.ZaldaNix;
using WelleTro.ZaldaNix.ConfigWizard;
using WelleTro.ZaldaNix.FENDATOR;
using Xunit;
using Reader = WelleTro.ZaldaNix.ZaldaNix;

    // ReaderContext is one per process: a fixture that starts the program takes a copy of its
    // settable properties and puts them back when it ends.
    public sealed class ReaderContextCopy
    {
        readonly ReaderContext ctx = ReaderContext.Instance;
        readonly PropertyInfo[] props = typeof(ReaderContext).GetProperties().Where(p => p.CanWrite && p.CanRead).ToArray();
        readonly object[] saved;
        readonly string help;

        public ReaderContextCopy()
        {
            saved = props.Select(p => p.GetValue(ctx) is List<string> l ? new List<string>(l) : p.GetValue(ctx)).ToArray();
            help = ctx.helpProvider.HelpNamespace;
        }

        public void Restore()
        {
            for (int i = 0; i < props.Length; i++) props[i].SetValue(ctx, saved[i]);
            ctx.helpProvider.HelpNamespace = help;
        }
    }

namespace ZaldaNix.Tests
{
    // The Giromat readers as ZaldaNix.InitializeReader joins them: a GiromatHost with its
    // delegates and the payee script as its Kreditor, documents from the LsApi stand-in's feeder
    // folder. The host is made on a pool thread, so its worker reports to the pool: Mono's
    // WindowsFormsSynchronizationContext posts to the thread that first made one, which in the
    // test host need not run a loop, and xunit's context would wait for the worker to end.
    // What the program types lands in a Sink in the bottom right corner of the screen, clear of
    // the dialogs, which open in its middle. Without a window manager nobody gives the keyboard to
    // a window (X keeps it with the one under the pointer, which Mono ignores), so its window is
    // given the X input focus here, as a window manager would on a click.
    public sealed class Giromat : IDisposable
    {
        public readonly string Feeder = Path.Combine(Path.GetTempPath(), "lsapi-" + Guid.NewGuid().ToString("N"));
        public readonly List<string> Messages = new List<string>();
        public readonly List<bool> Connects = new List<bool>();
        readonly HashSet<Form> answered = new HashSet<Form>();
        public Kreditor Payee;
        public GiromatHost Host;
        public Sink Box;
        Form target;
        readonly Thread ui;
        readonly ReaderContext ctx = ReaderContext.Instance;
        readonly ReaderContextCopy saved = new ReaderContextCopy();
        readonly string oldFeeder = Environment.GetEnvironmentVariable("LSAPI_FEEDER"), oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public Giromat()
        {
            Environment.SetEnvironmentVariable("LSAPI_FEEDER", Feeder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Feeder + "-cfg");
            Directory.CreateDirectory(Feeder);
            Payee = Beside("PeReConfig.cci", () => { PeReConfig cci = new PeReConfig(); cci.Load(); return cci.GetKreditor("SELLAZA.PayMaker"); });
            var shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                target = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(screen.Width - 200, screen.Height - 100, 200, 100) };
                Box = new Sink { Dock = DockStyle.Fill };
                target.Controls.Add(Box);
                target.Shown += delegate { shown.Set(); };
                Application.Run(target);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(30000));
        }

        // Runs f with the shipped file (beside this output) put beside Application.StartupPath
        // (the test host's folder, see SettingsTests), where the program reads it.
        public static T Beside<T>(string file, Func<T> f, string text = null)
        {
            string path = Path.Combine(Application.StartupPath, file);
            byte[] old = File.Exists(path) ? File.ReadAllBytes(path) : null;
            if (text == null) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), path, true); else File.WriteAllText(path, text);
            try { return f(); }
            finally { if (old == null) File.Delete(path); else File.WriteAllBytes(path, old); }
        }

        // A value of the shipped Settings.xml, read as the program reads it.
        public static string Shipped(ReaderSettings.GUISettingKeys key)
        {
            return Beside("Settings.xml", () => ReaderSettings.GetReaderSettingsFromExePath("reader").GetValue(key));
        }

        // The shipped folder for cheques and city coupons, taken into ReaderContext as
        // SettingWrapper takes it, and emptied before and after f.
        public static void InCheckScanFolder(Action<string> f)
        {
            string saved = ReaderContext.Instance.CheckScanOutputPath;
            string dir = ReaderContext.Instance.CheckScanOutputPath = Shipped(ReaderSettings.GUISettingKeys.CheckScanOutputPath);
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            try { f(dir); }
            finally
            {
                ReaderContext.Instance.CheckScanOutputPath = saved;
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        // Starts the program as a user does (mono ZaldaNix.exe arg) with a settings folder, a temp
        // folder (the model's lock), a feeder, a pen's folder and a folder first in PATH (bin) of
        // its own under home. The user's settings of the G130, the G515 and the pen are the
        // shipped ones as settings changes them, first start done.
        public static Process StartProgram(string home, string arg, Func<string, string> settings)
        {
            string dir = Path.Combine(home, "MELBETRA AG", "ZaldaNix");
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Path.Combine(home, "feeder"));
            Directory.CreateDirectory(Path.Combine(home, "bin"));
            string exe = typeof(ReaderContext).Assembly.Location;
            string xml = settings(File.ReadAllText(Path.Combine(Path.GetDirectoryName(exe), "Settings.xml")).Replace("</reader>", "<firststart>Done</firststart></reader>"));
            foreach (string file in new[] { "Settings_G130.xml", "Settings_G515.xml", "Settings.xml" }) File.WriteAllText(Path.Combine(dir, file), xml);
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arg) { UseShellExecute = false };
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            info.EnvironmentVariables["TMPDIR"] = home;
            info.EnvironmentVariables["LSAPI_FEEDER"] = Path.Combine(home, "feeder");
            info.EnvironmentVariables["CPEN_SCANS"] = Path.Combine(home, "pen");
            info.EnvironmentVariables["PATH"] = Path.Combine(home, "bin") + ":" + info.EnvironmentVariables["PATH"];
            return Process.Start(info);
        }

        // Runs test with the program started by StartProgram under a home of its own; then ends
        // the program if it still runs and removes the home.
        public static void RunProgram(string arg, Func<string, string> settings, Action<Process, string> test)
        {
            string home = Path.Combine(Path.GetTempPath(), "prg-" + Guid.NewGuid().ToString("N"));
            using (Process program = StartProgram(home, arg, settings))
            {
                try { test(program, home); }
                finally
                {
                    if (!program.HasExited) program.Kill();
                    Directory.Delete(home, true);
                }
            }
        }

        public T Ui<T>(Func<T> f) { return (T)target.Invoke(f); }

        // Settings as the Reader settings tab leaves them for these tests, then the host.
        public void Start(ReaderType model, Action<ReaderContext> settings = null)
        {
            ctx.ReaderType = model;
            ctx.FirstStart = FirstStartState.Active; // no splash screen
            ctx.OperatingMode = OperatingMode.AUTO;
            ctx.GiromatIP = "127.0.0.1";
            ctx.TestCenterIsRunning = ctx.SortDocument = ctx.ImageSave = false;
            ctx.CodelineShowOnOK = ctx.CodelineBeepOnOK = ctx.CodelineBeepOnError = ctx.CodelineShowOnError = ctx.CodelineTextOnError = false;
            if (settings != null) settings(ctx);
            Messages.Clear();
            Connects.Clear();
            Host = Task.Run(() => { SynchronizationContext.SetSynchronizationContext(null); return new GiromatHost(); }).Result;
            Host.ShowMessageBoxDelegate = (text, icon) => { lock (Messages) Messages.Add(text); };
            Host.PenConnectDelegate = connected => { lock (Connects) Connects.Add(connected); };
            Host.Kreditor = Payee;
        }

        // Puts a document into the feeder: <name>.txt with its code line.
        public void Put(string name, string line)
        {
            File.WriteAllText(Path.Combine(Feeder, "." + name), line + "\n");
            File.Move(Path.Combine(Feeder, "." + name), Path.Combine(Feeder, name + ".txt"));
        }

        public string[] Files(string folder)
        {
            string dir = Path.Combine(Feeder, folder);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.txt").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray() : new string[0];
        }

        public static T Wait<T>(Func<T> get, Func<T, bool> done, int seconds = 20)
        {
            T value = get();
            for (int i = 0; i < seconds * 10 && !done(value); i++)
            {
                Thread.Sleep(100);
                value = get();
            }
            return value;
        }

        public string Typed(string expected)
        {
            return Wait(() => Ui(() => Box.Text), text => text == expected);
        }

        // Waits for the dialog T (modal on the thread that opened it), looks at it and answers it.
        // Mono keeps the keyboard with the closed dialog, so the box takes it back, as the window
        // manager does in the 300 ms GiromatHost waits after the correction dialog.
        public string Answer<T>(Func<T, bool> which, Func<T, string> look, Action<T> answer) where T : Form
        {
            T dialog = Wait(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && !answered.Contains(f) && which(f)), f => f != null);
            Assert.NotNull(dialog);
            answered.Add(dialog);
            string seen = (string)dialog.Invoke((Func<string>)(() => { string s = look(dialog); Unfocus(dialog); answer(dialog); return s; }));
            Wait(() => dialog.Visible, visible => !visible, 5);
            Focus();
            return seen;
        }

        // Mono has one caret for all threads and frees it twice when a text box loses the focus to
        // a window of another thread (SIGSEGV in XplatUIX11.DestroyCaret): a dialog's text box gives
        // the focus to one of its buttons on its own thread before the dialog closes.
        static void Unfocus(Form dialog)
        {
            Button button = dialog.Controls.OfType<Button>().FirstOrDefault();
            if (button != null) button.Focus();
        }

        public void Question(string title, DialogResult answer)
        {
            Answer<Form>(f => f.Text == title, f => f.Text, f => f.DialogResult = answer);
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")] static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);

        public void Reset()
        {
            Ui(() => Box.Text = "");
            Focus(200);
        }

        // Mono drops keys while it holds no focused control, so the box takes the focus again once
        // the window's FocusIn has been handled (settle: before a test; not when a dialog has
        // closed and the host types at once).
        void Focus(int settle = 0)
        {
            IntPtr window = Ui(() => target.Handle);
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XSetInputFocus(display, IntPtr.Zero, 0, IntPtr.Zero); // None: the box's window gets a new FocusIn
            XSetInputFocus(display, window, 2, IntPtr.Zero); // RevertToParent, CurrentTime
            XCloseDisplay(display);
            Thread.Sleep(settle);
            Ui(() => { target.Activate(); return Box.Focus(); });
        }

        public void Stop()
        {
            foreach (Form dialog in Application.OpenForms.OfType<Form>().Where(f => f.Modal && f.Visible).ToArray())
                dialog.Invoke((Action)(() => dialog.DialogResult = DialogResult.Cancel));
            if (Host == null) return;
            Host.Unload();
            Host = null;
            Thread.Sleep(600); // the worker ends after its current poll
            Directory.Delete(Feeder, true);
            Directory.CreateDirectory(Feeder);
        }

        public void Dispose()
        {
            Stop();
            Ui(() => { target.Close(); return 0; });
            ui.Join(30000);
            saved.Restore();
            Environment.SetEnvironmentVariable("LSAPI_FEEDER", oldFeeder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(Feeder, true);
            if (Directory.Exists(Feeder + "-cfg")) Directory.Delete(Feeder + "-cfg", true);
        }
    }

    // A field that keeps the characters typed into it (Backspace takes the last one back, Escape
    // shows as <Esc>), with no caret: Mono frees its one caret twice when text boxes of two
    // threads (the test's and a dialog's) take the focus in turn.
    public sealed class Sink : Control
    {
        public Sink() { SetStyle(ControlStyles.Selectable, true); }

        protected override bool IsInputKey(Keys keyData) { return true; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (e.KeyChar == '\b') Text = Text.Substring(0, Math.Max(0, Text.Length - 1));
            else Text += e.KeyChar == '\r' ? "\n" : e.KeyChar == '\x1b' ? "<Esc>" : e.KeyChar.ToString();
        }
    }

    [Collection("ReaderContext")]
    public class GiromatTests : IClassFixture<Giromat>, IDisposable
    {
        const string R27 = "210000000003139471430009017", TN = "010001628";
        const string Slip = "0100003949753>" + R27 + "+ " + TN + ">";
        const string Cheque = "<890<1234567895<00000123456794+>";
        const string Broken = "0100003949754>" + R27 + "+ " + TN + ">"; // check digit of the amount changed
        // The shipped SELLAZA.PayMaker script: TEILNEHMERNR TAB REFERENZNR TAB PUNKTBETRAG ENTER.
        const string Payee = TN + "\t" + R27 + "\t3949.75\n";

        readonly Giromat g;
        readonly ReaderContext ctx = ReaderContext.Instance;

        public GiromatTests(Giromat g)
        {
            this.g = g;
            g.Reset();
        }

        public void Dispose()
        {
            g.Stop();
        }

        [Theory]
        [InlineData(ReaderType.G130)]
        [InlineData(ReaderType.G515)]
        [InlineData(ReaderType.G130IP)] // at 127.0.0.1, an address of this machine
        [InlineData(ReaderType.G40)]
        public void ASlipInTheFeederIsTypedByThePayeeScript(ReaderType model)
        {
            g.Start(model);
            Assert.True(g.Host.IsReaderConnected());
            g.Put("slip", Slip);

            Assert.Equal(Payee, g.Typed(Payee));
            Assert.Equal(new[] { "slip" }, g.Files("done"));
            Assert.Empty(g.Messages);
        }

        // The Reader settings tab: type an error text, show the correction dialog (the scan in it,
        // at most three attempts; OK checks the edited line again).
        [Theory]
        [InlineData(false, 0, "?")]
        [InlineData(true, 2, "??" + Payee)] // corrected in the second attempt
        [InlineData(true, 4, "???")]        // never corrected: three attempts, nothing typed
        public void ABrokenLineTakesTheErrorPathTheSettingsChoose(bool dialog, int corrected, string typed)
        {
            g.Start(ReaderType.G130, c => { c.CodelineTextOnError = true; c.TextOnError = "?"; c.CodelineShowOnError = dialog; });
            g.Put("broken", Broken);

            Thread ui = g.Ui(() => Thread.CurrentThread);
            for (int attempt = 1; dialog && attempt <= 3 && attempt <= corrected; attempt++)
            {
                Assert.Equal(new string('?', attempt), g.Typed(new string('?', attempt)));
                // the dialog's handle (where Invoke runs) on the UI thread, not the reader's
                string seen = g.Answer<ShowCodline>(d => true, d => (Thread.CurrentThread == ui) + "|" + d.Text + "|" + d.CodelineToEdit + "|" + File.ReadAllBytes(d.ImageDir)[0].ToString("X2"),
                    d => { if (attempt == corrected) d.CodelineToEdit = Slip; d.DialogResult = DialogResult.OK; });
                Assert.Equal("True|" + ctx.Model + " - Correct the code line (attempt " + attempt + " of 3)|" + Broken + "|FF", seen); // the scan, a JPEG
            }

            Assert.Equal(typed, g.Typed(typed));
            Thread.Sleep(1000);
            Assert.Equal(typed, g.Typed(typed));
            Assert.DoesNotContain(Application.OpenForms.OfType<ShowCodline>(), d => d.Visible);
        }

        // An error while a document is read (here no payee script is set) is shown, and the reader
        // is still polled.
        [Fact]
        public void AnErrorWhileReadingIsShownAndTheNextSlipIsRead()
        {
            g.Start(ReaderType.G130);
            g.Host.Kreditor = null;
            g.Put("1-slip", Slip);

            Assert.Contains("NullReferenceException", Giromat.Wait(() => { lock (g.Messages) return string.Concat(g.Messages); }, m => m != ""));
            g.Host.Kreditor = g.Payee;
            g.Put("2-slip", Slip);
            Assert.Equal(Payee, g.Typed(Payee));
        }

        [Fact]
        public void G515SortsReadSlipsIntoPocket1AndBrokenOnesIntoPocket2()
        {
            g.Start(ReaderType.G515, c => c.SortDocument = true);
            g.Put("1-slip", Slip);
            g.Put("2-broken", Broken);

            Assert.Equal(new[] { "2-broken" }, Giromat.Wait(() => g.Files("pocket2"), f => f.Length == 1));
            Assert.Equal(new[] { "1-slip" }, g.Files("pocket1"));
            Assert.Equal(Payee, g.Typed(Payee));
        }

        [Theory]
        [InlineData(ImageType.JPG, "scan.jpg", "FF-D8")]
        [InlineData(ImageType.BMP, "scan.bmp", "42-4D")]
        [InlineData(ImageType.TIF, "scan.tif", "49-49")]
        public void TheImageOfEachDocumentIsSavedUnderANumberedName(ImageType type, string file, string magic)
        {
            string dir = Path.Combine(g.Feeder, "images");
            Directory.CreateDirectory(dir);
            g.Start(ReaderType.G130, c => { c.ImageSave = true; c.ImageType = type; c.ImageDir = Path.Combine(dir, file); });
            g.Put("1-slip", Slip);
            g.Put("2-broken", Broken);

            string[] names = { file, Path.GetFileNameWithoutExtension(file) + "1" + Path.GetExtension(file) };
            Assert.Equal(names, Giromat.Wait(() => Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray(), f => f.Length == 2));
            Thread.Sleep(500);
            foreach (string name in names)
                Assert.Equal(magic, BitConverter.ToString(File.ReadAllBytes(Path.Combine(dir, name)), 0, 2));
        }

        // The start key, pressed while another program (the Sink) has the focus: the program's
        // keyboard hook (ZaldaNix.HookManager_KeyDown) releases one document per press in
        // SINGLE_KEY, all that are in the feeder in AUTO_KEY; without it they wait.
        [Theory]
        [InlineData(OperatingMode.SINGLE_KEY, 1)]
        [InlineData(OperatingMode.AUTO_KEY, 3)]
        public void TheStartKeyPressedInAnotherProgramReleasesTheDocuments(OperatingMode mode, int read)
        {
            Giromat.RunProgram("", x => x.Replace(">G130<", ">G515<").Replace(">AUTO<", ">" + mode + "<"), (program, home) =>
            {
                string feeder = Path.Combine(home, "feeder");
                for (int i = 1; i <= 3; i++) File.WriteAllText(Path.Combine(feeder, i + "-slip.txt"), Slip + "\n");
                Thread.Sleep(6000);
                g.Reset(); // the keyboard back to the Sink
                Assert.Equal(3, Directory.GetFiles(feeder).Length);

                OutputToCursor.SendKey(OutputToCursor.VK.F12);

                string typed = string.Concat(Enumerable.Repeat(Payee, read));
                Assert.Equal(typed, g.Typed(typed));
                Thread.Sleep(1500);
                Assert.Equal(typed, g.Typed(typed));
                Assert.Equal(3 - read, Directory.GetFiles(feeder).Length);
            });
        }

        [Fact]
        public void ChequesGoToOneTimestampedFileWhileTheUserWantsMore()
        {
            Giromat.InCheckScanFolder(dir =>
            {
                g.Start(ReaderType.G150Check, c => { c.OperatingMode = OperatingMode.AUTO_KEY; });
                string[] cheques = { Cheque, "<890<1234567896<00000123456794+>", "<970<1111111111<00000000000>" };
                g.Put("1", cheques[0]);
                g.Put("2", cheques[1]);
                g.Host.KeyWasPressed = true;

                g.Put("3", cheques[2]);
                g.Question("Cheque scan", DialogResult.Yes);
                g.Question("Cheque scan", DialogResult.No);
                Thread.Sleep(1000); // the next batch starts a file of the next second
                g.Put("4", cheques[0]);
                g.Host.KeyWasPressed = true;
                g.Question("Cheque scan", DialogResult.No);

                string[] files = Directory.GetFiles(dir).OrderBy(f => f).ToArray();
                Assert.Equal(2, files.Length);
                Assert.All(files, f => Assert.Matches(@"^\d{14}$", Path.GetFileName(f)));
                Assert.Equal(new[] { cheques[0], "<890<123456789X<00000123456794+>", cheques[2] }, File.ReadAllLines(files[0]));
                Assert.Equal(new[] { cheques[0] }, File.ReadAllLines(files[1]));
            });
        }

        // In AUTO mode the question ends a batch once the tray is empty, and only then.
        [Fact]
        public void ChequesInAutoModeAreAskedForOnceTheTrayIsEmpty()
        {
            Giromat.InCheckScanFolder(dir =>
            {
                g.Start(ReaderType.G150Check);
                Thread.Sleep(1000); // empty polls
                g.Put("1", Cheque);
                g.Question("Cheque scan", DialogResult.No);
                Thread.Sleep(1000);

                Assert.DoesNotContain(Application.OpenForms.Cast<Form>().ToArray(), f => f.Visible && f.Text == "Cheque scan");
                Assert.Equal(new[] { Cheque }, File.ReadAllLines(Directory.GetFiles(dir).Single()));
            });
        }

        [Fact]
        public void CityCouponsGoToTheScnFileAndTheLogCountsThem()
        {
            Giromat.InCheckScanFolder(dir =>
            {
                g.Start(ReaderType.G515CheckCity, c => { c.OperatingMode = OperatingMode.AUTO_KEY; c.SortDocument = true; });
                g.Put("1-good", "105024001234100");
                g.Put("2-bad", "105024001234200");
                g.Host.KeyWasPressed = true;
                g.Question("City coupon scan", DialogResult.No);

                string scn = Directory.GetFiles(dir, "*.scn").Single();
                Assert.Equal(new[] { "050;24;001234" }, File.ReadAllLines(scn));
                string[] log = Giromat.Wait(() => File.ReadAllLines(Path.Combine(dir, "ZaldaNix.log")), l => l.Length == 2);
                Assert.Equal(Path.GetFileName(scn) + ";Start", log[0]);
                Assert.Matches("^" + Path.GetFileName(scn).Replace(".", @"\.") + @";Ende;\d{14};1;1;2$", log[1]);
                Assert.Equal(new[] { "1-good" }, g.Files("pocket1"));
                Assert.Equal(new[] { "2-bad" }, g.Files("pocket2"));
            });
        }

        // What the tray icon shows: the host reports each change of the connection
        // (Settings.OnConnectionStatusChanged). The stand-in is unplugged by a file in its feeder.
        [Fact]
        public void TheConnectionFollowsTheDevice()
        {
            LsAPIWarpper api = new LsAPIWarpper();
            Assert.Equal(ReplyCode.LS_ARICH, api.ConnectToReader(Peripheral.LS_100_USB));
            Assert.True(api.IsReaderConnected());
            api.DisconnectFromReader();
            Assert.False(api.IsReaderConnected());

            g.Start(ReaderType.G130IP, c => c.GiromatIP = "10.1.2.3"); // not on this machine
            Assert.False(g.Host.IsReaderConnected());
            g.Stop();

            g.Start(ReaderType.G130);
            Assert.True(g.Host.IsReaderConnected());
            File.WriteAllText(Path.Combine(g.Feeder, "unplugged"), "");
            Assert.Equal(new[] { false }, Giromat.Wait(() => g.Connects.ToArray(), c => c.Length > 0));
            Assert.False(g.Host.IsReaderConnected());
            File.Delete(Path.Combine(g.Feeder, "unplugged"));
            Assert.Equal(new[] { false, true }, Giromat.Wait(() => g.Connects.ToArray(), c => c.Length > 1));
            Assert.True(g.Host.IsReaderConnected());
        }

        // The program's start (Settings loads its ZaldaNix control) with the user's settings xml
        // and the shipped payee scripts; answer takes the dialogs of the start.
        Reader Load(string xml, Action answer, out Form form)
        {
            Form shown = null;
            Reader reader = Giromat.Beside("Settings.xml", () => Giromat.Beside("PeReConfig.cci", () =>
            {
                var started = new ManualResetEvent(false);
                Reader control = null;
                Thread ui = new Thread(() => { shown = new Form(); control = new Reader(); shown.Controls.Add(control); shown.Shown += delegate { started.Set(); }; Application.Run(shown); });
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
                answer();
                Assert.True(started.WaitOne(30000));
                return control;
            }), xml);
            form = shown;
            return reader;
        }

        static void Close(Form form, Reader reader)
        {
            form.Invoke((Action)(() => { reader.Close(); form.Close(); }));
            Thread.Sleep(600);
        }

        // The first start of a G130 and a G515 shows the final step, a G130IP asks the address
        // first; Finish takes the software chosen there, none when the stored one is not offered;
        // then the host reads from the stand-in, and the log is written when LogFileActivated is
        // set.
        [Theory]
        [InlineData(ReaderType.G130, true, "SELLAZA.PayMaker")]
        [InlineData(ReaderType.G515, false, "Other software")]
        [InlineData(ReaderType.G130IP, true, "SELLAZA.PayMaker")]
        public void TheFirstStartSetsTheReaderUpAndTheLogIsWrittenWhenActivated(ReaderType model, bool log, string payee)
        {
            ctx.ReaderType = model;
            string xml = "<setting><general><readertype>" + model + "</readertype><giromatip>10.1.2.3</giromatip></general><reader><firststart>NotDefined</firststart>"
                + "<krediswname1>" + payee + "</krediswname1><logfileactivated>" + log + "</logfileactivated><registrationstatus>RegistrationOk</registrationstatus></reader></setting>";
            string logs = ReaderSettings.GetSettingsPath("LOG");
            if (Directory.Exists(logs)) Directory.Delete(logs, true);
            Form form;
            Reader reader = Load(xml, () =>
            {
                if (model == ReaderType.G130IP)
                {
                    Assert.Equal("10.1.2.3", g.Answer<G130IPAddressWizardStep>(d => true, d => d.IPAddress, d =>
                    {
                        d.Controls.Find("tbIPAddress", true)[0].Text = "127.0.0.1";
                        ((Button)d.Controls.Find("btnOK", true)[0]).PerformClick();
                    }));
                }
                Assert.Equal("Setup of the SELLAZA." + model, g.Answer<FinalWizardStep>(d => true, d => d.Text, d => ((Button)d.Controls.Find("btnFinish", true)[0]).PerformClick()));
            }, out form);
            try
            {
                Assert.True(reader.ConnectionStatus);
                Assert.Equal(FirstStartState.Done, ctx.FirstStart);
                Assert.Equal(payee == "SELLAZA.PayMaker" ? payee : "", ctx.KrediSwName1);
                string file = Path.Combine(logs, "ZaldaNix.xml");
                Assert.Equal(log, File.Exists(file) && File.ReadAllText(file).Contains("LogMessage=\"Start ZaldaNix\""));
            }
            finally
            {
                Close(form, reader);
            }
        }

        // A reader type the program does not know is reported, and the program starts without a
        // reader.
        [Fact]
        public void AnUnknownReaderTypeStartsWithoutAReader()
        {
            ctx.ReaderType = ReaderType.Undefined; // as a new start has it
            Form form;
            Reader reader = Load("<setting><general><readertype>G999</readertype></general><reader><registrationstatus>RegistrationOk</registrationstatus></reader></setting>",
                () => g.Answer<Form>(f => f.Modal, f => f.Text, f => f.DialogResult = DialogResult.OK), out form); // "Invalid ReaderType Undefined"
            try
            {
                Assert.False(reader.ConnectionStatus);
                Assert.Empty(reader.ReaderTechLanguages);
            }
            finally
            {
                Close(form, reader);
            }
        }

        // The image window works on when its saved placement cannot be read: it closes and turns
        // the image display off.
        [Fact]
        public void TheImageWindowClosesWhenItsPlacementFileIsUnreadable()
        {
            string file = ReaderSettings.GetSettingsPath("ReaderWindow.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "");
            Exception error = null;
            ThreadExceptionEventHandler record = (sender, e) => error = e.Exception;
            Application.ThreadException += record;
            try
            {
                Assert.True(g.Ui(() => { DisplayImage image = new DisplayImage(); image.Show(); return ctx.DisplayImageActivated; }));
                g.Ui(() => { Application.OpenForms.OfType<DisplayImage>().Single().Close(); return 0; });

                Assert.Null(error);
                Assert.False(ctx.DisplayImageActivated);
            }
            finally
            {
                Application.ThreadException -= record;
                File.Delete(file);
            }
        }

        // The script rules of OutputManager, as GiromatHost hands it each slip: WENN_ lines in a
        // row are alternatives, ...SONST... turns the condition round, ...BEDINGUNG_AUFHEBEN ends
        // it; amount and participant number formats; String:= types its text without the quotes.
        [Theory]
        [InlineData(Slip, "WENN_ESR_16_9...|wenn_esr_27_9...|REFERENZNR|...SONST...|String:=\"kein ESR\"|...BEDINGUNG_AUFHEBEN|TAB|PUNKTBETRAG", R27 + "\t3949.75")]
        [InlineData(R27 + "+ 010016225>", "WENN_ESR_16_9...|WENN_ESR_27_9...|REFERENZNR|...SONST...|String:=\"kein ESR\"|...BEDINGUNG_AUFHEBEN|TAB|PUNKTBETRAG", "kein ESR\t")]
        [InlineData(Broken, "WENN_ESR_PRUEFUNG_OK...|String:=\"ok\"|...SONST...|KOMPLETTEKODIERZEILEOHNELEERZEICHEN|...BEDINGUNG_AUFHEBEN|ENTER", "0100003949754>" + R27 + "+" + TN + ">\n")]
        [InlineData(Slip, "PUNKTBETRAG|TAB|KOMMABETRAG|TAB|PUNKTBETRAGMITVORNULLEN|TAB|BETRAGMITVORNULLEN|TAB|FRANKENBETRAG|TAB|RAPPENBETRAG", "3949.75\t3949,75\t00003949.75\t0000394975\t3949\t75")]
        [InlineData("<020001000012300>123456789012345+ 12347>", "PUNKTBETRAG|TAB|KOMMABETRAG|TAB|PUNKTBETRAGMITVORNULLEN|TAB|BETRAGMITVORNULLEN|TAB|FRANKENBETRAG|TAB|RAPPENBETRAG", "123.00\t123,00\t0000123.00\t000012300\t123\t00")]
        [InlineData(Slip, "TEILNEHMERNRFORMAT|ENTER|TEILNEHMERNRFORMATOHNEVORNULLEN|ENTER|TEILNEHMERNRFORMATMITTABULATOR|ENTER|TEILNEHMERNRFORMATOHNEVORNULLENMITTABULATOR|ENTER", "01-000162-8\n01-162-8\n01\t000162\t8\n01-162-8\t\n")]
        [InlineData("<020001000012300>123456789012345+ 12347>", "TEILNEHMERNRFORMAT|ENTER|TEILNEHMERNRFORMATOHNEVORNULLEN|ENTER|TEILNEHMERNRFORMATMITTABULATOR|ENTER|TEILNEHMERNRFORMATOHNEVORNULLENMITTABULATOR|ENTER", "12347\n12347\n12347\n12347\t\n")]
        [InlineData(Slip, "String:=\"Rechnung Nr. 4711\"|tab|String:=Gruezi \"Mueller\" + Co_|SHIFT_DOWN|String:=\"abc\"|SHIFT_UP|String:=\"abc\"", "Rechnung Nr. 4711\tGruezi Mueller + Co_ABCabc")]
        public void ThePayeeScriptDecidesWhatIsTyped(string line, string script, string typed)
        {
            ctx.TestCenterIsRunning = false;
            Kreditor payee = Kreditor.Create("Kred1=Test");
            foreach (string command in script.Split('|')) payee.AddLine("Line=" + command);
            ESR_Beleg slip = new ESR_Beleg();
            slip.LoadESR(line);
            OutputManager output = new OutputManager { Kreditor = payee, ESRBeleg = slip };

            Task.Run(() => output.SendStrToWindow()).Wait();

            Assert.Equal(typed, g.Typed(typed));
        }
    }
}
