using System.Collections;
using WelleTro.ZaldaNix;

namespace System
{
	/// <summary>
	/// Object - Helpers
	/// </summary>
	public static class Objects
	{
		/// <summary>
		/// The object's text; null gives an empty string.
		/// </summary>
		public static string ToNonNullString(object obj)
		{
			return obj == null ? string.Empty : obj.ToString();
		}

		/// <summary>
		/// The object as it would be written in code: null as null, a string quoted, a list as
		/// {item, item}, anything else by its text.
		/// </summary>
		public static string ToSymbolString(this object obj)
		{
			if (obj == null)
				return "null";
			if (obj is string str)
				return StringEx.Quote(str);
			if (obj is IEnumerable enumerable)
			{
				var items = new StringList();
				foreach (var item in enumerable)
					items.Add(ToSymbolString(item));
				return items.ToString();
			}
			return obj.ToString();
		}
	}
}
