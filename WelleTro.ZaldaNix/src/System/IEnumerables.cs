using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace System
{
	/// <summary>
	/// IEnumerable - Helpers
	/// </summary>
	public static class IEnumerables
	{
		/// <summary>
		/// A string what begin with start and delimits with the delimiter and end with a step
		/// </summary>
		public static string ToString(this IEnumerable enumerable, string start, string delimiter, string end)
		{
			// Empty input gives just start + end; null items are written through ToNonNullString.
			var sb = new StringBuilder(start);

			int count = 0;
			foreach (var item in enumerable)
			{
				if (count > 0)
					sb.Append(delimiter);

				sb.Append(Objects.ToNonNullString(item));
				count++;
			}

			sb.Append(end);
			return sb.ToString();
		}

		/// <summary>
		/// A string what is delimited by the delimiter
		/// </summary>
		public static string ToString(IEnumerable enumerable, string delimiter)
		{
			return ToString(enumerable, "", delimiter, "");
		}

		/// <summary>
		/// A text that contains for every element of the array a new row with the ToText String of the array element
		/// </summary>
		/// <param name="enumerable">IEnumerable</param>
		/// <returns>string that contains for every element of the array a new row with the ToText String of the array element</returns>
		/// <remarks>Objects for better controllin of sybols</remarks>
		public static string ToText(IEnumerable enumerable)
		{
			// Items are separated by a blank line, and the count header is prepended after the
			// loop because the count is known only then.
			var sb = new StringBuilder();

			int count = 0;
			foreach (var item in enumerable)
			{
				if (count > 0)
					sb.AppendLine();

				sb.AppendLine(Objects.ToSymbolString(item));
				count++;
			}

			sb.Insert(0, "Count = " + count + Environment.NewLine);

			return sb.ToString();
		}

		/// <summary>
		/// Iterates thru all items of enumerable and calls action with every the item       
		/// </summary>
		/// <param name="enumerable"></param>
		/// <param name="action"></param>
		public static void ForEach(IEnumerable enumerable, Action<object> action)
		{
			foreach (var item in enumerable)
			{
				action(item);
			}
		}
	}
}
