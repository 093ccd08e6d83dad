/*
 * Static string helpers in two groups: character-class tests that scan a string one char at a time
 * and stop at the first mismatch, and small transformations for line breaks, quoting, bounded
 * slicing and joining. The methods do not share state; Join calls IsVisible to drop blank values,
 * and Mid passes its bounds through MathEx.MinMax. Left, Mid and Right return an empty string for
 * null input.
 */
namespace WelleTro.ZaldaNix
{
    using System;
    using System.Text;

    public static class StringEx
    {

        #region Test

        /// <summary>
        /// Accepts only the ASCII digits '0' to '9', so signs, decimal points and non-ASCII digits
        /// fail.
        /// </summary>
        public static bool IsNumeric(string text)
        {
            var result = true;
            // Because result starts true and the loop body never runs for "", an empty string
            // counts as numeric while null does not; the same holds for IsAlphaNumeric and
            // IsAlpha.
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    var ch = text[i];
                    result = ch >= '0' && ch <= '9'; // note overlap with IsInvisible, so do not call IsInvisible
                    if (!result) { break; }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        public static bool IsAlphaNumeric(string text)
        {
            var result = true;
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    var ch = text[i];
                    // Space is accepted along with ASCII letters and digits, so "ab 12" passes
                    // while "ab-12" fails.
                    result = ch >= '0' && ch <= '9' || ch >= 'A' && ch <= 'Z' || ch >= 'a' && ch <= 'z' || ch == ' '; // note overlap with IsInvisible, so do not call IsInvisible
                    if (!result) { break; }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        public static bool IsAlpha(string text)
        {
            var result = true;
            if (text != null)
            {
                for (int i = 0; i < text.Length; i++)
                {
                    var ch = text[i];
                    result = ch >= 'A' && ch <= 'Z' || ch >= 'a' && ch <= 'z' || ch == ' '; // note overlap with IsInvisible, so do not call IsInvisible
                    if (!result) { break; }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        #endregion Test
        #region Action

        public static void NormalizeLineBreaks(ref string text)
        {
            // The two-character pairs must be replaced before lone '\r' is mapped, otherwise
            // "a\r\nb" would become "a\n\nb" with an extra empty line; in this order it becomes
            // "a\nb".
            text = text.Replace("\r\n", "\n"); // Microsoft, BMP
            text = text.Replace("\n\r", "\n"); // Acorn BBC, RISC OS, spooler
            text = text.Replace('\r', '\n');   // Macintosh, ASCO, TSO, UNIX (LF), also RISC OS, newer Mac
        }

        public static bool IsInvisible(string str)
        {
            return (str == null || str.Trim() == "");
        }

        public static bool IsVisible(string str)
        {
            return (str != null && str.Trim() != "");
        }

        public static string Quote(string str)
        {
            // Escapes only newline, carriage return, tab and double quote, and wraps the result in
            // double quotes, so a"b becomes "a\"b".
            var s = new StringBuilder("\"");
            foreach (var ch in str)
            {
                switch (ch)
                {
                    case '\n': s.Append("\\n"); break;
                    case '\r': s.Append("\\r"); break;
                    case '\t': s.Append("\\t"); break;
                    case '"': s.Append("\\\""); break;
                    default: s.Append(ch); break;
                }
            }
            s.Append("\"");
            return s.ToString();
        }

        public static string Apostrophize(string str)
        {
            // Each apostrophe gets a backslash before the whole is wrapped in apostrophes, so it's
            // becomes 'it\'s'.
            return String.Format("'{0}'", str.Replace("'", "\\'"));
        }

        public static string Left(string str, int length)
        {
            if (str == null) return string.Empty;
            // When length reaches or passes the string length the input itself is returned.
            if (length >= str.Length) return str;
            return str.Substring(0, length);
        }

        public static string Mid(string str, int index, int length)
        {
            if (str == null) return string.Empty;
            // Start and end are bounded to 0 and str.Length, and Math.Max keeps the count from
            // going negative when end lands before start.
            var start = MathEx.MinMax(index, 0, str.Length);
            var end = MathEx.MinMax(index + length, 0, str.Length);
            return str.Substring(start, Math.Max(end - start, 0));
        }

        public static string Right(string str, int length)
        {
            if (str == null) return string.Empty;
            if (str.Length <= length) return str;
            // Takes the last length chars, so Right("abcdef", 2) gives "ef".
            return str.Substring(str.Length - length);
        }

        public static string Rest(string str, int index)
        {
            if (index >= str.Length) return string.Empty;
            return str.Substring(index);
        }

        public static string Join(string delimiter, params object[] objects)
        {
            var s = new StringBuilder();
            foreach (var obj in objects)
            {
                var x = Convert.ToString(obj);
                // Values whose string form is null, empty or only whitespace are skipped, and the
                // delimiter goes only between kept values: Join(",", "a", null, " ", "b") gives
                // "a,b".
                if (IsVisible(x))
                {
                    if (s.Length > 0) s.Append(delimiter);
                    s.Append(x);
                }
            }
            return s.ToString();
        }

        public static char Char(string str, int index)
        {
            // An index outside the string yields '\0' instead of throwing, so Char("ab", 5)
            // returns '\0'.
            if (index >= 0 && index < str.Length) return str[index];
            return '\0';
        }

        #endregion Action
    }
}
