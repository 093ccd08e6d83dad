/*
 * Holds a list of update files as an XML document. Its root UpdateInfos contains a Version element
 * and an UpdateFiles element, which has one UpdateFile child per file; attributes on each child
 * give the name, size and path, plus an optional title and descriptions. The document is built
 * from a DataSet of patch rows, from FileInfo entries on disk, or by Load from a node received
 * from the service, and the query properties read it back. OnlineUpdate.GetUpdate uses the
 * parameterless constructor with Load, then UpdatesAvailable and UpdateFileInfos to decide what to
 * download and to check each file's size.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    /// <summary>
    /// Update Informationen
    /// </summary>
    public class UpdateInfos
    {
        /// <summary>
        /// Xml Daten
        /// </summary>
        private XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Instanziiert eine neue Klasse
        /// </summary>
        public UpdateInfos()
        {
        }

        /// <summary>
        /// Instanziiert eine neue Klasse
        /// </summary>
        /// <param name="dataSet">DataSet, das Updateinformationen beinhaltet</param>
        public UpdateInfos(DataSet dataSet)
        {
            // node schon vorhanden?
            if (xmlDoc.SelectSingleNode("UpdateInfos/UpdateFiles") != null)
            {
                throw new Exception("Node UpdateFiles already exists. Don't call this method twice!");
            }

            // The root is created here because the field initializer gives every instance an empty
            // document.
            XmlNode cloneInfos = xmlDoc.CreateElement("UpdateInfos");
            xmlDoc.AppendChild(cloneInfos);

            XmlNode versionElement = xmlDoc.CreateElement("Version");
            // The version is always 1.0, and this is what the Version property reads back.
            versionElement.InnerText = "1.0";
            cloneInfos.AppendChild(versionElement);

            XmlNode cloneUpdateFiles = xmlDoc.CreateElement("UpdateFiles");
            cloneInfos.AppendChild(cloneUpdateFiles);

            // Rows are used only when the set has exactly one table with at least one row.
            // Otherwise the document keeps an empty UpdateFiles element and UpdatesAvailable is
            // false.
            if ((dataSet.Tables.Count == 1) && (dataSet.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow row in dataSet.Tables[0].Rows)
                {
                    XmlNode cloneUpdateFileInfo = xmlDoc.CreateElement("UpdateFile");

                    // ToString turns a DBNull cell into an empty string, so an empty PatchName or
                    // PatchFolder gives empty attributes instead of an error. A column missing
                    // from the table throws.
                    String filename = row["PatchName"].ToString();
                    String path = row["PatchFolder"].ToString();


                    XmlAttribute xmlAttribute;
                    xmlAttribute = xmlDoc.CreateAttribute("FileName");
                    xmlAttribute.Value = filename;
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDoc.CreateAttribute("FileSize");
                    // The size is measured from the file on disk at PatchFolder\PatchName, so that
                    // file must exist when the list is built; reading Length of a missing file
                    // throws. OnlineUpdate.GetUpdate later compares this size with the downloaded
                    // byte count.
                    FileInfo fileInfo = new FileInfo(Path.Combine(path, filename));
                    xmlAttribute.Value = fileInfo.Length.ToString();
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    xmlAttribute = xmlDoc.CreateAttribute("FilePath");
                    // FilePath keeps the folder exactly as given in the row, whether absolute or
                    // relative.
                    xmlAttribute.Value = path;
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    // Titel
                    xmlAttribute = xmlDoc.CreateAttribute("Title");
                    // The title and the four descriptions are copied as text. The FileInfo
                    // constructor below writes none of them.
                    xmlAttribute.Value = row["Title"].ToString();
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    // deutsche Beschreibung
                    xmlAttribute = xmlDoc.CreateAttribute("FullDescriptionDE");
                    xmlAttribute.Value = row["FullDescriptionDE"].ToString();
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    // französische Beschreibung
                    xmlAttribute = xmlDoc.CreateAttribute("FullDescriptionFR");
                    xmlAttribute.Value = row["FullDescriptionFR"].ToString();
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    // italienische Beschreibung
                    xmlAttribute = xmlDoc.CreateAttribute("FullDescriptionIT");
                    xmlAttribute.Value = row["FullDescriptionIT"].ToString();
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    // englische Beschreibung
                    xmlAttribute = xmlDoc.CreateAttribute("FullDescriptionEN");
                    xmlAttribute.Value = row["FullDescriptionEN"].ToString();
                    cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                    cloneUpdateFiles.AppendChild(cloneUpdateFileInfo);
                }
            }
        }

        public UpdateInfos(FileInfo[] fileInfos, string sourcePath)
        {
            Trace.TraceInformation("UpdateInfos.... FileInfoConstructor");
            // node schon vorhanden?
            if (xmlDoc.SelectSingleNode("UpdateInfos/UpdateFiles") != null)
            {
                throw new Exception("Node UpdateFiles already exists. Don't call this method twice!");
            }

            XmlNode cloneInfos = xmlDoc.CreateElement("UpdateInfos");
            xmlDoc.AppendChild(cloneInfos);

            XmlNode versionElement = xmlDoc.CreateElement("Version");
            versionElement.InnerText = "1.0";
            cloneInfos.AppendChild(versionElement);

            XmlNode cloneUpdateFiles = xmlDoc.CreateElement("UpdateFiles");
            cloneInfos.AppendChild(cloneUpdateFiles);

            // An empty array yields an empty UpdateFiles element.
            foreach (FileInfo fileInfo in fileInfos)
            {
                XmlNode cloneUpdateFileInfo = xmlDoc.CreateElement("UpdateFile");

                XmlAttribute xmlAttribute;
                xmlAttribute = xmlDoc.CreateAttribute("FileName");
                xmlAttribute.Value = fileInfo.Name;
                cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                xmlAttribute = xmlDoc.CreateAttribute("FileSize");
                // Length is read from disk for each entry, so each file must still exist.
                xmlAttribute.Value = fileInfo.Length.ToString();
                cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                xmlAttribute = xmlDoc.CreateAttribute("FilePath");
                // FilePath is the directory relative to sourcePath. With sourcePath C:\src and a
                // file in C:\src\bin, DirectoryName C:\src\bin becomes \bin, and a file directly
                // in C:\src gives an empty string. Replace is case-sensitive and removes every
                // occurrence, not only a leading one.
                xmlAttribute.Value = fileInfo.DirectoryName.Replace(sourcePath, string.Empty);
                cloneUpdateFileInfo.Attributes.Append(xmlAttribute);

                cloneUpdateFiles.AppendChild(cloneUpdateFileInfo);
            }
        }
        /// <summary>
        /// Lädt eine die Updateinformationen aus einer XmlNode
        /// </summary>
        /// <param name="xmlNode">XmlNode, welche die Updateinformationen beinhaltet</param>
        public void Load(XmlNode xmlNode)
        {
            // The imported node becomes the document root, so this works only on an empty
            // document. Calling it twice, or after the DataSet or FileInfo constructor, adds a
            // second root element and XmlDocument throws. The node must be named UpdateInfos for
            // the queries below to find anything.
            xmlDoc.AppendChild(xmlDoc.ImportNode(xmlNode, true));
        }

        /// <summary>
        /// Liefert die Updateinformationen als XmlDocument zurück
        /// </summary>
        public XmlDocument XmlDoc
        {
            get
            {
                // The live document is returned, so changes made through it show up in every
                // property.
                return this.xmlDoc;
            }
        }

        /// <summary>
        /// Liefert die Version des Updates zurück
        /// </summary>
        public string Version
        {
            get
            {
                // The path is relative to the document node, so it matches only when the root is
                // UpdateInfos. If there is no Version element, versionNode is null and InnerText
                // throws.
                XmlNode versionNode = xmlDoc.SelectSingleNode("UpdateInfos/Version");
                return versionNode.InnerText;
            }
        }

        /// <summary>
        /// Prüft, ob neue bzw. geüberarbeitete Updatedateien vorhanden sind
        /// </summary>
        public bool UpdatesAvailable
        {
            get
            {
                // Counts only elements named UpdateFile under UpdateInfos/UpdateFiles; a document
                // loaded with any other root name reports false.
                XmlNodeList updateFiles = xmlDoc.SelectNodes("UpdateInfos/UpdateFiles/UpdateFile");
                if (updateFiles.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// gibt die Anzahl Dateien zurück, welche aktualisiert wurden
        /// </summary>
        public int NumberOfUpdateFiles
        {
            get
            {
                XmlNodeList updateFiles = xmlDoc.SelectNodes("UpdateInfos/UpdateFiles/UpdateFile");
                return updateFiles.Count;
            }
        }

        /// <summary>
        /// Liefert die Informationen der Updatedateien
        /// </summary>
        public UpdateFileInfo[] UpdateFileInfos
        {
            get
            {
                List<UpdateFileInfo> updateFileInfos = new List<UpdateFileInfo>();
                // This is an absolute path, so the result does not depend on the element it is
                // called on. An empty document or a missing UpdateFiles element makes this line or
                // the loop throw.
                XmlNode updateFilesNode = xmlDoc.DocumentElement.SelectSingleNode("/UpdateInfos/UpdateFiles");
                // Every child node of UpdateFiles is taken, not only those named UpdateFile, so
                // any other child must also carry FileName, FileSize and FilePath.
                foreach (XmlNode xmlNode in updateFilesNode.ChildNodes)
                {
                    // FileName, FileSize and FilePath are required: an absent one makes the
                    // indexer return null, and .Value then throws. The title and descriptions use
                    // ?. and pass null when absent, as in lists built by the FileInfo constructor.
                    updateFileInfos.Add(new UpdateFileInfo(
                                                          xmlNode.Attributes["FileName"].Value,
                                                          xmlNode.Attributes["FileSize"].Value,
                                                          xmlNode.Attributes["FilePath"].Value,
                                                          xmlNode.Attributes["Title"]?.Value,
                                                          xmlNode.Attributes["FullDescriptionDE"]?.Value,
                                                          xmlNode.Attributes["FullDescriptionFR"]?.Value,
                                                          xmlNode.Attributes["FullDescriptionIT"]?.Value,
                                                          xmlNode.Attributes["FullDescriptionEN"]?.Value
                        ));
                }

                // A new array is built from the document on every read.
                return updateFileInfos.ToArray();
            }
        }
    }
}
