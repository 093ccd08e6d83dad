using System;
using System.Xml;
using System.IO;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    /// <summary>
    /// Wraps an XmlDocument whose root is a single "File" element, with one attribute per value.
    /// The properties read those attributes back from the root, so each one throws
    /// NullReferenceException if the root or its attribute is missing.
    /// </summary>
    public class UpdateFileInfo
    {
        private XmlDocument xmlDoc = new XmlDocument();

        /// <summary>
        /// Leaves the document empty. Call Load once before reading any property, since every
        /// getter dereferences DocumentElement.
        /// </summary>
        public UpdateFileInfo()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="UpdateFileInfo"/> class.
        /// </summary>
        /// <param name="fileName">The name of the file.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="title">The title.</param>
        /// <param name="fullDescriptionDE">The full description DE.</param>
        /// <param name="fullDescriptionFR">The full description FR.</param>
        /// <param name="fullDescriptionIT">The full description IT.</param>
        /// <param name="fullDescriptionEN">The full description EN.</param>
        public UpdateFileInfo(
            string fileName, 
            string fileSize, 
            string filePath, 
            string title, 
            string fullDescriptionDE,
            string fullDescriptionFR, 
            string fullDescriptionIT,
            string fullDescriptionEN)
        {
            XmlNode xmlNode = xmlDoc.CreateElement("File");
            xmlDoc.AppendChild(xmlNode);

            XmlAttribute xmlAtt = xmlDoc.CreateAttribute("FileName");
            xmlAtt.Value = fileName;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("FileSize");
            xmlAtt.Value = fileSize;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("FilePath");
            // Strips one leading separator so the stored path stays relative; "\bin\app.dll" is
            // stored as "bin\app.dll". A null filePath throws here.
            if (filePath.StartsWith(Path.DirectorySeparatorChar.ToString()))
            {
                filePath = filePath.Substring(1);
            }
            xmlAtt.Value = filePath;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("Title");
            xmlAtt.Value = title;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("FullDescriptionDE");
            xmlAtt.Value = fullDescriptionDE;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("FullDescriptionFR");
            xmlAtt.Value = fullDescriptionFR;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("FullDescriptionIT");
            xmlAtt.Value = fullDescriptionIT;
            xmlNode.Attributes.Append(xmlAtt);

            xmlAtt = xmlDoc.CreateAttribute("FullDescriptionEN");
            xmlAtt.Value = fullDescriptionEN;
            xmlNode.Attributes.Append(xmlAtt);
        }

        /// <summary>
        /// Loads the specified XML doc.
        /// </summary>
        /// <param name="xmlDoc">The XML doc.</param>
        public void Load(XmlDocument xmlDoc)
        {
            // Copies the given root deeply, so later edits to the passed document do not show up
            // here. A document may hold only one root element, so this throws if the constructor
            // with values or an earlier Load already added one.
            this.xmlDoc.AppendChild(this.xmlDoc.ImportNode(xmlDoc.DocumentElement, true));
        }

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Gets the XML doc.
        /// </summary>
        /// <value>The XML doc.</value>
        public XmlDocument XmlDoc
        {
            // Returns the live document, so changes made to it change what the properties return.
            get
            {
                return xmlDoc;
            }
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FileName");
                return xmlAtt.Value;
            }
        }

        /// <summary>
        /// Gets the size of the file.
        /// </summary>
        /// <value>The size of the file.</value>
        public int FileSize
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FileSize");
                // The size is stored as text and parsed here. Text that is not a plain integer,
                // for example "1,024", throws FormatException, and a size above 2147483647 throws
                // OverflowException.
                return int.Parse(xmlAtt.Value);
            }
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FilePath");
                return xmlAtt.Value;
            }
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("Title");
                return xmlAtt.Value;
            }
        }

        /// <summary>
        /// Gets the full description DE.
        /// </summary>
        /// <value>The full description DE.</value>
        public string FullDescriptionDE
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FullDescriptionDE");
                return xmlAtt.Value;
            }
        }

        /// <summary>
        /// Gets the full description FR.
        /// </summary>
        /// <value>The full description FR.</value>
        public string FullDescriptionFR
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FullDescriptionFR");
                return xmlAtt.Value;
            }
        }

        /// <summary>
        /// Gets the full description IT.
        /// </summary>
        /// <value>The full description IT.</value>
        public string FullDescriptionIT
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FullDescriptionIT");
                return xmlAtt.Value;
            }
        }

        /// <summary>
        /// Gets the full description EN.
        /// </summary>
        /// <value>The full description EN.</value>
        public string FullDescriptionEN
        {
            get
            {
                XmlNode xmlNode = xmlDoc.DocumentElement;
                XmlAttribute xmlAtt = (XmlAttribute)xmlNode.Attributes.GetNamedItem("FullDescriptionEN");
                return xmlAtt.Value;
            }
        }

        #endregion
    }
}
