/*
 * Talks to an update web service through a generated proxy and drives the local side of an
 * application update. Each static method builds a proxy pointed at the given URL with a fresh
 * cookie container, calls one service operation and copies the returned node into its own
 * XmlDocument. The instance methods depend on the ApplicationInfo held from construction.
 * GetUpdate sends its XmlDoc to the service and downloads the listed files into an UpdateDownloads
 * folder under the roaming application data. CopyUpdateFilesToDestination then starts
 * SELLAZAApplicationUpdater.exe from the program path, with that folder as source. Progress is
 * reported through EventCenter messages.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    /// <summary>
    /// Online Update Utility Klasse
    /// </summary>
    public class OnlineUpdate
    {
        /// <summary>
        /// Application Info
        /// </summary>
        private ApplicationInfo applicationInfo;

        /// <summary>
        /// Instantiates Online Update Utility Class
        /// </summary>
        /// <param name="applicationInfo">Application Info</param>
        public OnlineUpdate(ApplicationInfo applicationInfo)
        {
            // The check comes first, so no event message is raised for an instance that is never
            // created.
            if (applicationInfo == null)
            {
                throw new ArgumentNullException("applicationInfo");
            }

            EventCenter.FireEventMessage(Strings.ReadAppInfo, EventLogEntryType.Information);
            
            this.applicationInfo = applicationInfo;
        }

        /// <summary>
        /// Bereitet den Copyvorgang vor, um die Applikation nach erfolgtem Download zu kopieren
        /// </summary>
        /// <returns></returns>
        public bool CopyUpdateFilesToDestination(string onlineUpdateUrl)
        {
            EventCenter.FireEventMessage(Strings.StartCopyProcess, EventLogEntryType.Information);

            // aktuelle App
            Process currentProcess = Process.GetCurrentProcess();
            // Quellpfad aktuelle App
            // User temporärer Pfad der Applikation
            string sourcePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToString();
            // This must be the same folder GetUpdate writes into, because this path is handed to
            // the updater as its source.
            sourcePath = Path.Combine(sourcePath, "UpdateDownloads");
            // Zielpfad aktuelle App
            string destinationPath = applicationInfo.ProgramPath;
            // Applikationsname
            string applicationName = AppDomain.CurrentDomain.FriendlyName;
            
            // These messages are logged before the quoting below, so they show the raw paths.
            EventCenter.FireEventMessage(string.Format(Strings.SourcePath, sourcePath), EventLogEntryType.Information);
            EventCenter.FireEventMessage(string.Format(Strings.DestinationPath, destinationPath), EventLogEntryType.Information);
            EventCenter.FireEventMessage(string.Format(Strings.ApplicationName, applicationName), EventLogEntryType.Information);
            EventCenter.FireEventMessage(string.Format(Strings.CurrentVersion, applicationInfo.ProgramVersion), EventLogEntryType.Information);
            EventCenter.FireEventMessage(string.Format(Strings.ProcessName, currentProcess.ProcessName), EventLogEntryType.Information);

            // Den SELLAZA-Updater starten
            EventCenter.FireEventMessage(Strings.StartSELLAZAApplicationUpdater, EventLogEntryType.Information);
            
            // This is captured before the quoting below, so the updater's file name is built from
            // the unquoted program path. ProgramPath must end with a directory separator, because
            // the executable name is appended without one.
            string applicationPath = destinationPath;

            // A path containing a space is wrapped in quotes so it stays one argument. A trailing
            // backslash is removed first because, under the usual Windows command-line parsing, a
            // backslash right before a closing quote escapes it. Example: C:\Program Files\App\
            // becomes "C:\Program Files\App".
            if (sourcePath.Contains(" "))
            {
                if (sourcePath.EndsWith("\\"))
                {
                    sourcePath = sourcePath.Substring(0, sourcePath.Length - 1);
                }

                sourcePath = "\"" + sourcePath + "\"";
            }

            // The destination gets the same quoting. Paths without spaces pass unchanged and keep
            // any trailing backslash.
            if (destinationPath.Contains(" "))
            {
                if (destinationPath.EndsWith("\\"))
                {
                    destinationPath = destinationPath.Substring(0, destinationPath.Length - 1);
                }
                destinationPath = "\"" + destinationPath + "\"";
            }

            // Parameter: -a blub.exe -p [prozeßname] -s quelle -d ziel -v VMMMBBBB -l url -g guid
            string parameters = @"-a {0} -p {1} -s {2} -d {3} -v {4} -l {5} -g {6}";
            
            // Only the two paths were quoted above; the other five values are inserted exactly as
            // they are.
            string arguments = string.Format(  parameters, 
                                                applicationName, 
                                                currentProcess.ProcessName, 
                                                sourcePath, 
                                                destinationPath, 
                                                applicationInfo.ProgramVersion,
                                                onlineUpdateUrl,
                                                applicationInfo.GUID
                                                );
                        
            // The updater runs with a hidden window, and this method does not wait for it to exit.
            // If the executable cannot be started, Process.Start throws and the exception reaches
            // the caller.
            ProcessStartInfo processStartInfo = new ProcessStartInfo();
            
            // Zu startender Prozeß
            processStartInfo.FileName = applicationPath + "SELLAZAApplicationUpdater.exe";
            
            // Zu übermittelnde Argumente
            processStartInfo.Arguments = arguments;
            
            // Ausführungsfenster nicht anzeigen
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            // Prozeß starten
            Process.Start(processStartInfo);

            EventCenter.FireEventMessage(string.Format(Strings.Finish, applicationName), EventLogEntryType.Information);
            
            // Blocks the calling thread for three seconds after the updater has been started,
            // before reporting success.
            System.Threading.Thread.Sleep(3000);

            // The result is always true; a failure shows up only as an exception.
            return true;
        }

        /// <summary>
        /// Liefert die Account-Daten eines Kunden
        /// </summary>
        /// <param name="licenseKey"></param>
        /// <param name="onlineUpdateUrl"></param>
        /// <returns></returns>
        public static LicenseInfo Get(string licenseKey, string onlineUpdateUrl)
        {
            // A new proxy and cookie container are made on every call, so no cookies carry over
            // between this and other service calls.
            SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate sellazaOnline = new WelleTro.Shared.SELLAZAOnlineUpdate.SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate();
            System.Net.CookieContainer myContainer = new System.Net.CookieContainer();

            sellazaOnline.CookieContainer = myContainer;
            sellazaOnline.Url = onlineUpdateUrl;

            // A null reply means the service found nothing for the key, and null is passed on to
            // the caller.
            XmlNode xmlNode = sellazaOnline.GetLicenseInfo(licenseKey);
            
            // No Account found
            if (xmlNode == null) { return null; }

            // Create XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            // A node from another document cannot be appended directly, so ImportNode with deep
            // set to true copies it and all its descendants into the new document. The copy
            // becomes the root that LicenseInfo reads.
            XmlNode node = xmlDoc.ImportNode(xmlNode, true);
            xmlDoc.AppendChild(node);

            LicenseInfo licenseInfo = new LicenseInfo(xmlDoc);

            return licenseInfo;
        }

        public static XmlDocument GetProductInfo(string product, string onlineUpdateUrl)
        {
            SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate sellazaOnline = new WelleTro.Shared.SELLAZAOnlineUpdate.SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate();
            System.Net.CookieContainer myContainer = new System.Net.CookieContainer();

            sellazaOnline.CookieContainer = myContainer;
            sellazaOnline.Url = onlineUpdateUrl;

            // Returns the raw document rather than a wrapper object. Its root is the imported
            // reply node, and null means no product matched.
            XmlNode xmlNode = sellazaOnline.GetProductInfo(product);
            
            // No Product found
            if (xmlNode == null) { return null; }

            // Create XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.ImportNode(xmlNode, true));

            return xmlDoc;
        }

        public static AddressInfo GetAddressInfo(string licenseKey, string onlineUpdateUrl)
        {
            SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate sellazaOnline = new WelleTro.Shared.SELLAZAOnlineUpdate.SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate();
            System.Net.CookieContainer myContainer = new System.Net.CookieContainer();

            sellazaOnline.CookieContainer = myContainer;
            sellazaOnline.Url = onlineUpdateUrl;

            // This follows the same pattern as Get. The reply node must carry the attributes that
            // AddressInfo reads, because AddressInfo looks only at the document element.
            XmlNode xmlNode = sellazaOnline.GetAddressInfo(licenseKey);

            // No Account found
            if (xmlNode == null) { return null; }

            // Create XmlDocument
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.ImportNode(xmlNode, true));

            return new AddressInfo(xmlDoc);
        }

        /// <summary>
        /// Liefert Updatinformationen
        /// </summary>
        public bool GetUpdate(string onlineUpdateUrl)
        {
            // Needs the applicationInfo set by the constructor. Its XmlDoc is sent both to get the
            // file list and to fetch each file.
            SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate sellazaOnline = new WelleTro.Shared.SELLAZAOnlineUpdate.SELLAZAOnlineUpdateService.SELLAZAOnlineUpdate();
            System.Net.CookieContainer myContainer = new System.Net.CookieContainer();

            sellazaOnline.CookieContainer = myContainer;
            sellazaOnline.Url = onlineUpdateUrl;

            // Ermittelt die Updatedaten vom Server
            // Diese Xml enthält die Dateien, die abgeholt werden müssen (Path, Filename)
            XmlNode node = sellazaOnline.GetUpdateFileList(applicationInfo.XmlDoc);

            // false means the service returned no list. Nothing on disk has been touched at this
            // point.
            if (node == null)
            {
                return false;
            }

            UpdateInfos updateInfos = new UpdateInfos();
            // Load works only on an empty UpdateInfos, which the parameterless constructor
            // guarantees.
            updateInfos.Load(node);

            // Zielverzeichnis für Download
            string updateDownloadPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).ToString(), "UpdateDownloads");

            // The folder is wiped and recreated before the check for listed files. A reply with no
            // UpdateFile entries therefore still empties it and then throws below.
            if (Directory.Exists(updateDownloadPath))
            {
                Directory.Delete(updateDownloadPath, true);
            }
            Directory.CreateDirectory(updateDownloadPath);
            
            if (updateInfos.UpdatesAvailable)  // UpdateFiles is available
            {
                foreach (UpdateFileInfo fileInfo in updateInfos.UpdateFileInfos)
                {
                    EventCenter.FireEventMessage(string.Format(Strings.DownloadItem, fileInfo.Title, fileInfo.FileName), EventLogEntryType.Information);
                    // Zieht die Datei vom Server
                    byte[] downloadBytes = sellazaOnline.GetUpdateFile(applicationInfo.XmlDoc, fileInfo.XmlDoc);

                    // The byte count must equal the FileSize attribute from the list. On a
                    // mismatch the loop stops with an exception, and files already written stay on
                    // disk.
                    if (downloadBytes.Length != fileInfo.FileSize)
                    {
                        throw new Exception(string.Format(Strings.DownloadNotOK, fileInfo.FileName));
                    }
                    
                    // Speichert die Datei lokal
                    string path = updateDownloadPath;

                    // GetFullPath resolves ".." segments, and Path.Combine returns FileName itself
                    // when FileName is rooted, so this result may lie outside the download folder.
                    path = Path.GetFullPath(Path.Combine(path, fileInfo.FileName));

                    // The trailing separator makes the prefix test exact. With the folder
                    // ...\UpdateDownloads\, a FileName of ..\UpdateDownloadsX\a.dll resolves to
                    // ...\UpdateDownloadsX\a.dll and fails the test, as does ..\a.dll, while
                    // sub\a.dll passes.
                    string downloadFolder = Path.GetFullPath(updateDownloadPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    if (!path.StartsWith(downloadFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception(string.Format(Strings.DownloadNotOK, fileInfo.FileName));
                    }
                    
                    // Only FileName decides where the file goes under the download folder.
                    // FileMode.Create replaces any earlier file of the same name.
                    FileStream fileStream = new FileStream(path, FileMode.Create);
                    fileStream.Write(downloadBytes, 0, downloadBytes.Length);
                    fileStream.Flush();
                    fileStream.Close();
                    EventCenter.FireEventMessage(string.Format(Strings.DownloadOK, path), EventLogEntryType.Information);
                }
            }
            else
            {
                throw new Exception("Files missing in Updatefolder");
            }

            // Reached only after every listed file has been written.
            return true;
        }
    }
}
