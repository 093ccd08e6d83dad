/*
 * Collects a folder into file entries, builds an update list from them and loads its XML into a
 * fresh instance, then reads single entries, an address and an application record back from XML.
 * Each check compares what Load or a getter returns with input the test built itself. Files go to
 * a unique temporary folder that is deleted afterwards, and the XML records are inline strings, so
 * the tests share no state.
 */
using System;
using System.IO;
using System.Xml;
using WelleTro.Shared.SELLAZAOnlineUpdate;
using Xunit;

namespace ZaldaNix.Tests
{
    public class OnlineUpdateLibraryTests
    {
        [Fact]
        public void UpdateListBuiltFromAFolderReadsBackEveryFile()
        {
            // A GUID in the folder name keeps repeated or parallel runs apart, and the sub folder
            // gives the collector a nested file to find.
            string root = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "sub"));
            // The file sizes are the text lengths, 5 bytes here and 2 below, and the FileSize
            // checks expect exactly these numbers.
            File.WriteAllText(Path.Combine(root, "a.txt"), "12345");
            File.WriteAllText(Path.Combine(root, "sub", "b.txt"), "12");
            try
            {
                FileInfo[] files = FileCollector.GetFileList(root, true);
                // With recursion the nested file comes before the top-level one; without it only
                // the single top-level file is found.
                Assert.Equal(new[] { "b.txt", "a.txt" }, Array.ConvertAll(files, f => f.Name));
                Assert.Single(FileCollector.GetFileList(root, false));

                // The list is built relative to root and then loaded from its own XML element, so
                // the checks test what Load reads rather than what the constructor set.
                UpdateInfos built = new UpdateInfos(files, root);
                UpdateInfos loaded = new UpdateInfos();
                loaded.Load(built.XmlDoc.DocumentElement);

                Assert.True(loaded.UpdatesAvailable);
                // Version reads back as 1.0 although the test never sets one.
                Assert.Equal("1.0", loaded.Version);
                Assert.Equal(2, loaded.NumberOfUpdateFiles);
                UpdateFileInfo[] infos = loaded.UpdateFileInfos;
                Assert.Equal("b.txt", infos[0].FileName);
                Assert.Equal(2, infos[0].FileSize);
                // FilePath is the folder relative to root: sub for the nested file and empty for a
                // file directly in root.
                Assert.Equal("sub", infos[0].FilePath);
                Assert.Equal("", infos[1].FilePath);

                UpdateFileInfo copy = new UpdateFileInfo();
                // A single entry can also be loaded on its own from its XmlDoc.
                copy.Load(infos[1].XmlDoc);
                Assert.Equal("a.txt", copy.FileName);
                Assert.Equal(5, copy.FileSize);
            }
            finally
            {
                // Deleting recursively in finally removes the folder even when an assertion fails.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void FileCollectorFailsOnAMissingFolder()
        {
            // A fresh, never-created folder name must make the collector throw rather than return
            // an empty array.
            Assert.Throws<DirectoryNotFoundException>(() => FileCollector.GetFileList(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")), true));
        }

        [Fact]
        public void FormattedAddressHasOneLinePerPart()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Address LicenseKey='K' EMail='a@b.ch' OxCustNr='x' Enterprise='Firma AG' Title='Herr' FirstName='Hans' LastName='Muster' Street='Weg' StreetNr='3' Annex='Postfach' City='Bern' Zip='3000' Tel='031' Fax='032' />");
            AddressInfo address = new AddressInfo(doc);

            // Splitting with StringSplitOptions.None keeps empty entries, so each index below
            // counts every line of the text.
            string[] lines = address.GetFormattedAddress().Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            Assert.Equal("Firma AG", lines[0]);
            Assert.Equal("Herr Hans Muster", lines[1]);
            Assert.Equal("Weg 3", lines[2]);
            Assert.Equal("3000 Bern", lines[4]);
            // Contact lines are a label and the value joined by a tab.
            Assert.Equal("E-mail\ta@b.ch", lines[7]);
            Assert.Equal("Fax\t032", lines[9]);
            // OxCustNr stays null although the XML carries a value for it.
            Assert.Null(address.OxCustNr);
        }

        [Fact]
        public void ApplicationInfoSettersAreReadBackByTheGetters()
        {
            XmlDocument doc = new XmlDocument();
            // PatchState holds non-numeric text, so its getter gives null, while ProgramVersion
            // comes back exactly as written.
            doc.LoadXml("<ApplicationInfo ProgramVersion='1.2' PatchState='x'><UserInfo /></ApplicationInfo>");
            ApplicationInfo info = new ApplicationInfo(doc);

            Assert.Equal("1.2", info.ProgramVersion);
            Assert.Null(info.PatchState);
            Assert.Null(info.License);

            // Each setter writes where the matching getter reads, so every value comes straight
            // back; passing null to SetSoftwareProduct leaves that property null.
            info.SetPatchState(1);
            info.SetSoftwareProduct(null);
            info.SetLicense(3);
            info.SetLicenseKey("KEY");
            info.SetDriveType("SSD");
            info.SetMandatorName("Muster AG");

            Assert.Equal(1, info.PatchState);
            Assert.Null(info.SoftwareProduct);
            Assert.Equal(3, info.License);
            Assert.Equal("KEY", info.LicenseKey);
            Assert.Equal("SSD", info.DriveType);
            Assert.Equal("Muster AG", info.MandatorName);
            // An empty engine name is refused with ArgumentOutOfRangeException and leaves
            // DatabaseEngine null.
            Assert.Throws<ArgumentOutOfRangeException>(() => info.SetDatabaseEngine(""));
            Assert.Null(info.DatabaseEngine);
        }
    }
}
