/*
 * Tests the update client's public calls against a separately launched server process listening on
 * a loopback port. The constructor builds a throwaway tree and points XDG_CONFIG_HOME into it, and
 * Dispose undoes this. Each test must call StartServer before using url, which stays null until
 * then. Installation supplies the ApplicationInfo that the update calls send.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Xml;
using WelleTro.Shared.SELLAZAOnlineUpdate;
using WelleTro.ZaldaNix;
using Xunit;

namespace ZaldaNix.Tests
{
    // The library's public calls against the update server stand-in (stubs/UpdateServer), one
    // server a test on a free port. Downloads go to a temporary XDG_CONFIG_HOME, so the test
    // shares the collection of the other tests that set it.
    [Collection("ReaderContext")]
    public class UpdateServerTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form makes the folder unique, and xunit builds a new instance for each
        /// test, so every test starts on an empty tree.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This is read during field initialisation, before the constructor overwrites it, so
        /// Dispose can restore the caller's value; if that value is null, the variable is removed.
        /// </summary>
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly string updates;
        Process server;
        string url;

        public UpdateServerTests()
        {
            updates = Path.Combine(root, "updates");
            // Creating "sub" also creates the updates folder, so the server has a nested folder to
            // list.
            Directory.CreateDirectory(Path.Combine(updates, "sub"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "config"));
        }

        public void Dispose()
        {
            // server is null in any test that never started it, and the second test may already
            // have killed it.
            if (server != null && !server.HasExited) server.Kill();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            // The recursive delete also removes the downloads, because ApplicationData resolves
            // inside this tree.
            Directory.Delete(root, true);
        }

        void StartServer()
        {
            // Port 0 lets the OS choose a free port; the listener is stopped so the server process
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            server = Process.Start(new ProcessStartInfo(Path.Combine(dir, "UpdateServer.exe"), $"{port} \"{updates}\" \"{dir}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // ReadLine blocks until the server prints its banner, so no request is sent before it
            // is listening.
            Assert.StartsWith("UpdateServer listening", server.StandardOutput.ReadLine());
            url = $"http://127.0.0.1:{port}/SELLAZAOnlineUpdate.asmx";
        }

        // The installation as AboutBox.CheckForUpdate describes it (WMI answered by the stand-in),
        // with the GUID of the shipped Settings.xml. ApplicationInfo reads the entry assembly,
        // which xunit's AppDomain lacks: the program is made the entry by a start with /Quit,
        // which returns at once.
        static ApplicationInfo Installation()
        {
            // Only the first call runs the program; later calls in the same AppDomain already see
            // an entry assembly.
            if (Assembly.GetEntryAssembly() == null) Giromat.Beside("Settings.xml", () => AppDomain.CurrentDomain.ExecuteAssembly(typeof(ReaderContext).Assembly.Location, new[] { "/Quit" }));
            ApplicationInfo info = new ApplicationInfo();
            info.SetGUID(Giromat.Shipped(ReaderSettings.GUISettingKeys.ApplicationGUID));
            info.SetSoftwareProduct(ReaderContext.Instance.ProductFlag);
            info.SetPatchState(ReaderContext.Instance.PatchState);
            return info;
        }

        [Fact]
        public void GetUpdateDownloadsEveryListedFile()
        {
            File.WriteAllText(Path.Combine(updates, "ZaldaNix.exe.config"), "<configuration/>");
            // Random seeded with 1 gives the same 70000 bytes on every run, and 70000 is larger
            // than 65536.
            byte[] data = new byte[70000];
            new Random(1).NextBytes(data);
            File.WriteAllBytes(Path.Combine(updates, "sub", "Icons.dll"), data);
            StartServer();
            ApplicationInfo installation = Installation();
            Assert.NotEmpty(installation.MACAddresses); // this machine's adapters, which have no WINS server

            Assert.True(new OnlineUpdate(installation).GetUpdate(url));

            string downloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "UpdateDownloads");
            // This shows that ApplicationData was resolved from the XDG_CONFIG_HOME set in the
            // constructor.
            Assert.StartsWith(root, downloads);
            Assert.Equal("<configuration/>", File.ReadAllText(Path.Combine(downloads, "ZaldaNix.exe.config")));
            // The file served from "sub" is expected directly in UpdateDownloads, without its
            // subfolder.
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(downloads, "Icons.dll")));
        }

        [Fact]
        public void GetUpdateReportsNoUpdatesAndFailsWithoutAServer()
        {
            StartServer();
            // The updates folder holds only the empty "sub" folder here, so GetUpdate reports
            // false.
            Assert.False(new OnlineUpdate(Installation()).GetUpdate(url));

            server.Kill();
            // Waiting for exit makes sure the port is closed before the next request, so that
            // request fails with a WebException.
            server.WaitForExit();
            Assert.Throws<WebException>(() => new OnlineUpdate(Installation()).GetUpdate(url));
        }

        [Fact]
        public void ProductAndAddressQueriesAnswerAndLicenceQueriesAreRefused()
        {
            StartServer();

            XmlDocument product = OnlineUpdate.GetProductInfo("ZaldaNix", url);
            Assert.Equal("1.0.0.0", product.DocumentElement.GetAttribute("Version"));
            // An unknown product name gives null rather than an exception.
            Assert.Null(OnlineUpdate.GetProductInfo("Unknown", url));

            AddressInfo address = OnlineUpdate.GetAddressInfo("TEST-0000-0000-0001", url);
            Assert.StartsWith("Muster AG" + Environment.NewLine + "Frau Anna Muster", address.GetFormattedAddress());
            Assert.Null(OnlineUpdate.GetAddressInfo("TEST-9999", url));

            // The licence query is refused with null, even for the number whose address lookup
            // succeeds.
            Assert.Null(OnlineUpdate.Get("TEST-0000-0000-0001", url));
        }
    }
}
