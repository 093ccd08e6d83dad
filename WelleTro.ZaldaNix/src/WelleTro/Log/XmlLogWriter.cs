using System.IO;
using System.Xml;

namespace WelleTro.Log
{
	/// <summary>
	/// Appends log messages to "name.xml" in a folder, one LogEntry element each, with the
	/// attributes LogEntry reads back.
	/// </summary>
	public class XmlLogWriter
	{
		private readonly string fileName;

		public XmlLogWriter(string folder, string name)
		{
			this.fileName = Path.Combine(folder, name + ".xml");
		}

		public void WriteLog(LogManager.LogLevel logLevel, LogManager.LogType logType, string logMessage)
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(fileName))
			{
				doc.Load(fileName);
			}
			else
			{
				doc.AppendChild(doc.CreateElement("Log"));
			}

			XmlElement entry = doc.CreateElement("LogEntry");
			entry.SetAttribute("DateTime", System.DateTime.Now.ToString("s"));
			entry.SetAttribute("LogLevel", logLevel.ToString());
			entry.SetAttribute("LogType", logType.ToString());
			entry.SetAttribute("LogMessage", logMessage);
			doc.DocumentElement.AppendChild(entry);
			doc.Save(fileName);
		}
	}
}
