/*
 * Holds one log record read from the attributes of an XML node and exposes its fields as read-only
 * strings.
 */
namespace WelleTro.Log
{
	public class LogEntry
	{
		public string DateTime
		{
			get { return this.dateTime; }
		}
		public string LogLevel
		{
			get { return this.logLevel; }
		}
		public string LogType
		{
			get { return this.logType; }
		}
		public string LogMessage
		{
			get { return this.logMessage; }
		}
		public string Detail
		{
			get { return this.detail; }
		}
		public string CallStack
		{
			get { return this.callStack; }
		}

		private string dateTime = string.Empty;
		private string logLevel = string.Empty;
		private string logType = string.Empty;
		private string logMessage = string.Empty;
		private string detail = string.Empty;
		private string callStack = string.Empty;

		/// <summary>
		/// Expects an element node, since XmlNode.Attributes is null for other node kinds. Each of
		/// the six attributes is looked up by name, and a missing one leaves its field at the empty
		/// string.
		/// </summary>
		public LogEntry(System.Xml.XmlNode logEntry)
		{
			System.Xml.XmlNode currNode = logEntry.Attributes.GetNamedItem("DateTime");
			if (currNode != null)
			{
				// Values are kept as raw attribute text, so DateTime and LogLevel are not parsed
				// or checked.
				this.dateTime = currNode.Value;
			}

			currNode = logEntry.Attributes.GetNamedItem("LogLevel");
			if (currNode != null)
			{
				this.logLevel = currNode.Value;
			}

			currNode = logEntry.Attributes.GetNamedItem("LogType");
			if (currNode != null)
			{
				this.logType = currNode.Value;
			}

			currNode = logEntry.Attributes.GetNamedItem("LogMessage");
			if (currNode != null)
			{
				this.logMessage = currNode.Value;
			}

			currNode = logEntry.Attributes.GetNamedItem("Detail");
			if (currNode != null)
			{
				this.detail = currNode.Value;
			}

			currNode = logEntry.Attributes.GetNamedItem("CallStack");
			if (currNode != null)
			{
				this.callStack = currNode.Value;
			}
		}
	}
}
