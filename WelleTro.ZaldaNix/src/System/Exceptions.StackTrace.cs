using System.Diagnostics;
using System.Text;

namespace System
{
	public static partial class Exceptions
	{
		/// <summary>
		/// The exception's stack trace, one frame a line, each with its IL offset (and file and
		/// line where the debug information has them).
		/// </summary>
		private static string BuildStackTraceWithOffsets(Exception ex)
		{
			var sb = new StringBuilder();
			foreach (StackFrame frame in new StackTrace(ex, true).GetFrames() ?? new StackFrame[0])
			{
				var method = frame.GetMethod();
				sb.Append("   at ");
				sb.Append(method == null ? "?" : method.DeclaringType + "." + method.Name);
				sb.AppendFormat(" + IL_{0:X4}", frame.GetILOffset());
				if (frame.GetFileName() != null)
					sb.AppendFormat(" in {0}:{1}", frame.GetFileName(), frame.GetFileLineNumber());
				sb.AppendLine();
			}
			return sb.ToString();
		}
	}
}
