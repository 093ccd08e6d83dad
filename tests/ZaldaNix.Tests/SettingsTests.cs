/*
 * Writes reader settings to per-user XML files and reads them back into the process-wide
 * ReaderContext, the way the program fills it at start. Further tests check which file each reader
 * model uses, how stored text for language, mode and mode switches is parsed, and which payee
 * script file a model loads. The last two start the program a second time, in-process and as a
 * separate process, to see the start request left and withdrawn. The constructor copies every
 * context value a test may change and Dispose writes them all back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelleTro.ZaldaNix;
using WelleTro.ZaldaNix.Config;
using WelleTro.ZaldaNix.FENDATOR;
using Xunit;
using Keys = WelleTro.ZaldaNix.ReaderSettings.GUISettingKeys;

namespace ZaldaNix.Tests
{
    // ReaderContext is one per process: every test that changes it runs in this collection, and
    // each test here puts back what it changes. Settings files go to a temporary XDG_CONFIG_HOME,
    // which Mono reads at each call of Application.UserAppDataPath.
    [Collection("ReaderContext")]
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// The shared singleton; every field below holds a value copied from it before a test
        /// changes it.
        /// </summary>
        readonly ReaderContext ctx = ReaderContext.Instance;
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own fresh folder
        /// here.
        /// </summary>
        readonly string config = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Null when the variable was unset; setting null again in Dispose removes the variable.
        /// </summary>
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly ReaderType type;
        readonly UserLanguage language;
        readonly string helpNamespace, ip, payee;
        readonly bool autorun, showMessageBox, beepOnOK;
        readonly OperatingMode mode;
        readonly List<string> modes;

        public SettingsTests()
        {
            type = ctx.ReaderType; language = ctx.Language; helpNamespace = ctx.helpProvider.HelpNamespace;
            ip = ctx.GiromatIP; payee = ctx.KrediSwName1; autorun = ctx.Autorun; showMessageBox = ctx.ShowMessageBox;
            beepOnOK = ctx.CodelineBeepOnOK; mode = ctx.OperatingMode; modes = ctx.ModeSwitch;
            // The saved list is kept untouched and an empty one installed, so additions made by a
            // test go to the new list and the original comes back in Dispose.
            ctx.ModeSwitch = new List<string>();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Assert.StartsWith(config, Application.UserAppDataPath); // never touch the real user's files
        }

        public void Dispose()
        {
            ctx.ReaderType = type; ctx.Language = language; ctx.helpProvider.HelpNamespace = helpNamespace;
            ctx.GiromatIP = ip; ctx.KrediSwName1 = payee; ctx.Autorun = autorun; ctx.ShowMessageBox = showMessageBox;
            ctx.CodelineBeepOnOK = beepOnOK; ctx.OperatingMode = mode; ctx.ModeSwitch = modes;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            // The folder exists only if a test wrote settings.
            if (Directory.Exists(config)) Directory.Delete(config, true);
        }

        [Fact]
        public void SavedSettingsComeBackIntoTheReaderContext()
        {
            // Starting from another model shows that the stored model, not the current one,
            // reaches the context.
            ctx.ReaderType = ReaderType.PayPen;
            // UpdateSetting takes text, so each value here is in the form the wrappers must parse.
            ReaderSettings saved = new ReaderSettings("reader");
            saved.UpdateSetting(Keys.ReaderType, "PayPenWireless");
            saved.UpdateSetting(Keys.Language, "Deutsch");
            saved.UpdateSetting(Keys.Autorun, "False");
            saved.UpdateSetting(Keys.GiromatIp, "127.0.0.2");
            saved.UpdateSetting(Keys.KrediSwName1, "SELLAZA.PayMaker");
            saved.UpdateSetting(Keys.CodelineBeepOnOK, "True");
            saved.UpdateSetting(Keys.OperatingMode, "SINGLE_KEY");
            saved.UpdateSetting(Keys.ModeSwitch1, "Text");
            saved.UpdateSetting(Keys.ModeSwitch2, "Banking");
            ReaderSettings.WriteReaderSettings(saved);
            // Overwriting the context after saving makes each later assertion prove its value came
            // from the file.
            ctx.Language = UserLanguage.English; ctx.Autorun = true; ctx.CodelineBeepOnOK = false; ctx.OperatingMode = OperatingMode.AUTO;

            // as ZaldaNix.InitializeControl reads them
            Assert.Equal(ReaderType.PayPenWireless, SettingWrapper.WrapGeneralSetting(ReaderSettings.GetReaderSettings("general")));
            // Both sections are read back from what was saved: the general section returns the
            // stored model, then the reader section fills the other values.
            SettingWrapper.WrapSetting(ReaderSettings.GetReaderSettings("reader"));

            Assert.Equal(ReaderType.PayPenWireless, ctx.ReaderType);
            Assert.Equal(UserLanguage.German, ctx.Language);
            Assert.False(ctx.Autorun);
            Assert.Equal("127.0.0.2", ctx.GiromatIP);
            Assert.Equal("SELLAZA.PayMaker", ctx.KrediSwName1);
            Assert.True(ctx.CodelineBeepOnOK);
            Assert.Equal(OperatingMode.SINGLE_KEY, ctx.OperatingMode);
            Assert.Equal(new[] { "Text", "Banking" }, ctx.ModeSwitch);
        }

        [Fact]
        public void EachReaderModelKeepsItsOwnSettingsFile()
        {
            // G40 is written too but gets no file of its own; its value must live in Settings.xml,
            // as the file list below shows.
            ReaderType[] models = { ReaderType.G130, ReaderType.G515, ReaderType.G40 };
            foreach (ReaderType model in models)
            {
                ctx.ReaderType = model;
                ReaderSettings saved = new ReaderSettings("reader");
                saved.UpdateSetting(Keys.StartKey, model.ToString());
                // Each write goes to the file the current model selects, so the three values must
                // not overwrite one another.
                ReaderSettings.WriteReaderSettings(saved);
            }

            foreach (ReaderType model in models)
            {
                ctx.ReaderType = model;
                // Switching the model before each read selects that model's file, so each model
                // reads back its own name.
                Assert.Equal(model.ToString(), ReaderSettings.GetReaderSettings("reader").GetValue(Keys.StartKey));
            }
            // Only .xml file names are collected, from all folders under the temporary root, and
            // sorted for a stable comparison.
            string[] files = Directory.GetFiles(config, "*.xml", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(new[] { "Settings.xml", "Settings_G130.xml", "Settings_G515.xml" }, files);
        }

        [Fact]
        public void DontShowAgainIsKeptInTheGeneralSection()
        {
            ctx.ReaderType = ReaderType.PayPen;
            // Asked before any file exists, the given default comes back.
            Assert.True(ReaderSettings.GetSettingBool(Keys.DontShowMessageBox, true)); // no file yet: the default
            // An empty reader section is written so a settings file exists before SetSettingBool
            // stores the flag.
            ReaderSettings.WriteReaderSettings(new ReaderSettings("reader"));

            ReaderSettings.SetSettingBool(Keys.DontShowMessageBox, true);
            // Set to the opposite of what the stored flag implies, so reading the general section
            // must turn it false.
            ctx.ShowMessageBox = true;

            // With false as the default here, true can only come from the stored value.
            Assert.True(ReaderSettings.GetSettingBool(Keys.DontShowMessageBox, false));
            SettingWrapper.WrapGeneralSetting(ReaderSettings.GetReaderSettings("general"));
            Assert.False(ctx.ShowMessageBox);
        }

        [Theory]
        [InlineData("Français", UserLanguage.French)]
        [InlineData("Italiano", UserLanguage.Italian)]
        [InlineData("german", UserLanguage.German)]   // an enum name, any case
        [InlineData("Klingon", UserLanguage.English)] // unreadable: kept
        public void StoredLanguageTextSelectsTheMenuLanguage(string stored, UserLanguage expected)
        {
            // English first, because the unreadable case expects the language to stay as it was.
            ctx.Language = UserLanguage.English;
            // The settings object goes straight to the wrapper without ever being written to a
            // file.
            ReaderSettings settings = new ReaderSettings("general");
            settings.UpdateSetting(Keys.Language, stored);

            SettingWrapper.WrapGeneralSetting(settings);

            Assert.Equal(expected, ctx.Language);
        }

        [Fact]
        public void UnreadableValuesAndGapsKeepOrEndWhatIsThere()
        {
            // Known values are set first so the first read can show that unreadable text leaves
            // them untouched.
            ctx.CodelineBeepOnOK = true;
            ctx.OperatingMode = OperatingMode.AUTO;
            ctx.ModeSwitch.Add("Text");
            ReaderSettings settings = new ReaderSettings("reader");
            // Neither ja nor single key is an accepted form, so both values stay as set.
            settings.UpdateSetting(Keys.CodelineBeepOnOK, "ja");
            settings.UpdateSetting(Keys.OperatingMode, "single key");
            settings.UpdateSetting(Keys.ModeSwitch2, "Banking"); // no ModeSwitch1: the list stays

            SettingWrapper.WrapSetting(settings);
            Assert.True(ctx.CodelineBeepOnOK);
            Assert.Equal(OperatingMode.AUTO, ctx.OperatingMode);
            Assert.Equal(new[] { "Text" }, ctx.ModeSwitch);

            // auto_key is read as AUTO_KEY, so enum names match in any case but not with a space.
            settings.UpdateSetting(Keys.OperatingMode, "auto_key");
            settings.UpdateSetting(Keys.ModeSwitch1, "Digit");
            settings.UpdateSetting(Keys.ModeSwitch4, "Barcode"); // after the gap at 3: not read
            // With ModeSwitch1 present the list is rebuilt from index 1 and stops at the first
            // missing index: 2 is read, 4 is not, and the old Text entry is gone.
            SettingWrapper.WrapSetting(settings);
            Assert.Equal(OperatingMode.AUTO_KEY, ctx.OperatingMode);
            Assert.Equal(new[] { "Digit", "Banking" }, ctx.ModeSwitch);
        }

        // PeReConfig.Load looks beside Application.StartupPath. Under Mono's test host that is the
        // test host's own folder (in the dotnet SDK), not this output folder, so the shipped file
        // is put there for the test and removed again.
        [Theory]
        [InlineData(ReaderType.G130, "PeReConfig.cci")]
        [InlineData(ReaderType.G150Check, "PeReConfigCheck.cci")]
        [InlineData(ReaderType.G515CheckCity, "PeReConfigCityCoupon.cci")]
        public void PayeeScriptsLoadFromTheFileOfTheReaderModel(ReaderType model, string file)
        {
            // copied records whether this test placed the file, so it never deletes one that was
            // there before.
            string target = Path.Combine(Application.StartupPath, file);
            bool copied = !File.Exists(target);
            if (copied) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), target);
            try
            {
                ctx.ReaderType = model;
                PeReConfig scripts = new PeReConfig();
                // The model set on the context selects which file Load reads.
                scripts.Load();

                Assert.Equal("1.0", scripts.CfgVersion);
                // Every model's file is expected to hold the same two payees, the first with an
                // empty script.
                Assert.Equal(new[] { "<nicht definiert>", "SELLAZA.PayMaker" }, scripts.Kreditoren.Select(k => k.Name));
                Assert.Equal(new[] { "TEILNEHMERNR", "TAB", "REFERENZNR", "TAB", "PUNKTBETRAG", "ENTER" }, scripts.GetKreditor("SELLAZA.PayMaker").Lines);
                Assert.Empty(scripts.GetKreditor("<nicht definiert>").Lines);
                // Only a file this test placed can be removed to show that Load then throws
                // FileNotFoundException.
                if (copied)
                {
                    File.Delete(target);
                    Assert.Throws<FileNotFoundException>(() => new PeReConfig().Load());
                }
            }
            finally
            {
                // Deleting again in finally covers a failure before the earlier delete;
                // File.Delete does not throw for a file already gone.
                if (copied) File.Delete(target);
            }
        }

        // A second start while a copy runs (the model's mutex is held) leaves the start request
        // of the cashier software for the running copy, and /Quit withdraws it. Program.Main reads
        // the model from Settings.xml beside the test host, as the cci test above does.
        [Fact]
        public void ASecondStartLeavesAndWithdrawsTheStartRequest()
        {
            // The marker path lies in the settings folder, under the temporary XDG_CONFIG_HOME.
            string marker = ReaderSettings.GetSettingsPath("StartCmdLine.xml");
            // The folder is created up front because this test writes no settings that would
            // create it.
            Directory.CreateDirectory(Path.GetDirectoryName(marker));
            // The program's Main is invoked in-process through the assembly's entry point.
            var main = typeof(ReaderContext).Assembly.EntryPoint;
            Giromat.Beside("Settings.xml", () =>
            {
                // Holding this named mutex makes Main find a copy already running, so each call
                // below returns and the marker can be checked right after it.
                using (new System.Threading.Mutex(true, "SELLAZA.G130"))
                {
                    main.Invoke(null, new object[] { new[] { "/CCWinPay" } });
                    Assert.True(File.Exists(marker));
                    main.Invoke(null, new object[] { new[] { "/Quit" } });
                    Assert.False(File.Exists(marker));
                }
                return 0;
            });
        }

        // Started for the cashier software (/CCWinPay, first start done), the program ends by
        // itself once a later /Quit has withdrawn the start request.
        [Fact]
        public void ACopyStartedForTheCashierSoftwareEndsAfterQuit()
        {
            // The body receives the running process and the home folder under which it keeps its
            // settings.
            Giromat.RunProgram("/CCWinPay", x => x, (program, home) =>
            {
                string marker = Path.Combine(home, "MELBETRA AG", "ZaldaNix", "StartCmdLine.xml");
                // The marker is awaited first, so the checks below run only after the start
                // request exists.
                Assert.True(Giromat.Wait(() => File.Exists(marker), e => e));
                Thread.Sleep(5000); // the tray's timer has taken the request
                // The program must still run while its start request exists.
                Assert.False(program.HasExited);
                // /Quit runs as its own process and must finish within 30 seconds.
                using (Process quit = Giromat.StartProgram(home, "/Quit", x => x)) Assert.True(quit.WaitForExit(30000));
                Assert.False(File.Exists(marker));
                // Once the marker is gone the first process must exit by itself within 15 seconds.
                Assert.True(program.WaitForExit(15000), "the program is still running");
            });
        }
    }
}
