/*
 * Helpers for attaching data to exceptions and turning an exception chain into text. AddData
 * stores a value in Exception.Data under an unused key. ToText builds a diagnostic report of every
 * exception in the InnerException chain, and ToUserText builds a shorter message list for display.
 */
using System.Data.SqlClient;
using WelleTro.ZaldaNix;
using System.Reflection;
using System.Text;

namespace System
{
	/// <summary>
	/// Exception Helper
	/// </summary>
	public static partial class Exceptions
	{
		/// <summary>
		/// Add a key=>Value pair to e.Data.
		/// </summary>
		/// <param name="ex">Exception</param>
		/// <param name="key">Key for Data to add</param>
		/// <param name="value">Value</param>
		public static void AddData(Exception ex, string key, object value)
		{
			int no = 0;
			var data = ex.Data;
			string sKey;

			// Finds the first unused key by appending a counter. For example, if "Sql" and "Sql1"
			// already exist, the value goes under "Sql2".
			do
			{
				string suffix = no == 0 ? string.Empty : no.ToString();
				
				sKey = key + suffix;
				no++;
			}
			while (data.Contains(sKey));
								
			// Exception.Data on .NET Framework accepts only serializable values, so other values
			// are stored as their string form plus a marker. Null is stored as is.
			if (value == null || value.GetType().IsSerializable)
				ex.Data.Add(sKey, value);
			else
				ex.Data.Add(sKey, Convert.ToString(value) + " [not serializable]");

		}

		/// <summary>
		/// Exception as Text 
		/// All inner exceptions were added as well
		/// </summary>
		/// <param name="exception">exception</param>        
		/// <param name="showStackTrace">Add the StackTrace for the exception</param>        
		/// <returns>string of all data added</returns>
		public static string ToText(Exception exception, bool showStackTrace = true)
		{
			const string delimiterInnerExceptions = "-------------------------------------------------------------------------------------------------";
			var sb = new StringBuilder();
			var ex = exception;
			var stackTrace = new StringBuilder();

			while (ex != null)
			{
				if (sb.Length > 0)
					sb.AppendLine(delimiterInnerExceptions);

				sb.AppendLine("Type: " + ex.GetType().Name);

				// Data, InnerException and StackTrace are skipped here because the Data section,
				// the loop and the stack section below cover them.
				var knownValues = new StringList(nameof(ex.Data), nameof(ex.InnerException), nameof(ex.StackTrace));
				foreach (PropertyInfo property in ex.GetType().GetProperties())
				{
					if (knownValues.Contains(property.Name))
						continue;

					var value = GetPropertyValue();
					if (value != null)
						sb.AppendLine(property.Name + ": " + value);

					// A getter that throws is reported inline instead of aborting the report.
					string GetPropertyValue()
					{
						try
						{
							object getValue = property.GetValue(ex, null);
							return getValue == null ? null : Objects.ToSymbolString(getValue);
						}
						catch (Exception valueException)
						{
							return $@"*** Exception ""{valueException.Message}"" getting the value ***";
						}
					}
				}

				if (ex.Data.Count > 0)
				{
					sb.AppendLine("Exception Data:");

					foreach (System.Collections.DictionaryEntry entry in ex.Data)
					{
						string tag = null;
						// GetValue also sets tag, so it must run before the line is built. If
						// formatting throws, tag stays null.
						var value = GetValue();

						sb.AppendLine($"  {entry.Key} = {value}{tag}");

						string GetValue()
						{
							try
							{
								var show = Objects.ToSymbolString(entry.Value);

								tag = entry.Value == null
									? null
									: " [" + entry.Value.GetType().Name + "]";

								return show;
							}
							catch (Exception valueException)
							{
								return $@"*** Exception ""{valueException.Message}"" getting the value ***";
							}
						}
					}
				}

				if (ex is SqlException sqlEx
					&& sqlEx.Errors.Count > 0)
				{
					sb.AppendLine();
					sb.AppendLine("SqlException Data:");

					foreach (SqlError error in sqlEx.Errors)
					{
						if (!string.IsNullOrEmpty(error.Message))
						{
							sb.Append("  Message = ");
							sb.AppendLine(error.Message);
						}

						sb.Append("  Number = ");
						sb.AppendLine(Convert.ToString(error.Number));

						if (!string.IsNullOrEmpty(error.Server))
						{
							sb.Append("  Server = ");
							sb.AppendLine(error.Server);
						}
					}
				}

				if (showStackTrace)
				{
					// Each trace is inserted at the front, so the final stack section lists the
					// innermost exception first and the outermost last. Each entry is headed by
					// "---> " and its type name.
					stackTrace.Insert(0, Environment.NewLine);
					stackTrace.Insert(0, BuildStackTraceWithOffsets(ex));
					stackTrace.Insert(0, Environment.NewLine);
					stackTrace.Insert(0, ex.GetType().Name);
					stackTrace.Insert(0, "---> ");
				}

				ex = ex.InnerException;
			}

			if (showStackTrace)
			{
				sb.AppendLine();
				sb.AppendLine("=========================================================");
				sb.AppendLine();
				sb.Append(stackTrace.ToString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// Exception as user Text
		/// All inner exceptions will be added as well
		/// Inner exceptions without visible message are added by their type
		/// </summary>
		/// <param name="exception"></param>
		/// <returns>string of all data added</returns>
		public static string ToUserText(Exception exception)
		{
			var ex = exception;
			// Precondition: exception must not be null. The outer message comes first, then each
			// inner message on its own line with a two-space indent. When StringEx.IsVisible
			// rejects a message, the full type name is shown instead.
			var message = new StringBuilder(exception.Message);

			// The type check runs on the exception about to be descended from. So a VistaDB
			// exception's own message is listed, but none of its inner ones.
			while (ex.InnerException != null)
			{
				// Stop at VistaDB diagnostic exceptions
				if(ex.GetType().FullName == "VistaDB.Diagnostic.VistaDBException")
					break;

				ex = ex.InnerException;

				message.AppendLine();
				
				if (StringEx.IsVisible(ex.Message))
					message.Append("  " + ex.Message);
				else
					message.Append("  " + ex.GetType());
			}

			return message.ToString();
		}
	}
}
