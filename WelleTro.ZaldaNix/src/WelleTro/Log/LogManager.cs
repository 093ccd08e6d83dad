using System.Collections.Generic;

namespace WelleTro.Log
{
	/// <summary>
	/// Receives one log message.
	/// </summary>
	public delegate void LogSink(LogManager.LogLevel logLevel, LogManager.LogType logType, string logMessage);

	/// <summary>
	/// Process-wide log: hands every message to the sinks added to it.
	/// </summary>
	public sealed class LogManager
	{
		public enum LogLevel
		{
			Information
		}

		public enum LogType
		{
			Technical
		}

		private static readonly LogManager instance = new LogManager();

		private readonly List<LogSink> sinks = new List<LogSink>();

		private LogManager()
		{
		}

		public static LogManager Instance
		{
			get { return instance; }
		}

		public void AddLogSink(LogSink logSink)
		{
			lock (sinks)
			{
				sinks.Add(logSink);
			}
		}

		public void WriteLogMsg(LogLevel logLevel, LogType logType, string logMessage)
		{
			lock (sinks)
			{
				foreach (LogSink sink in sinks)
				{
					sink(logLevel, logType, logMessage);
				}
			}
		}
	}
}
