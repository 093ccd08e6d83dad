/*
 * A serializable list of strings that also accepts arbitrary items, turning each one into text
 * with string.Format and an item format that defaults to "{0}". The copy constructor, the + and -
 * operators, Copy and Clone all build new lists through AddRange, so the operands stay unchanged.
 * Set-style members (Union, Intersect, RemoveAll) compare these formatted strings by ordinal
 * equality.
 */
namespace WelleTro.ZaldaNix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    [Serializable]
    public class StringList : List<string>, ICloneable
    {
        #region Operators

        public static StringList operator +(StringList left, StringList right)
        {
            // Both lists are concatenated in order and duplicates are kept, so {a} + {a, b} gives
            // {a, a, b}.
            var result = new StringList(left);
            result.AddRange(right, "{0}");
            return result;
        }

        public static StringList operator -(StringList left, StringList right)
        {
            var result = new StringList(left);
            // List.Remove drops only the first match, so each item on the right removes one
            // occurrence: {a, a, b} - {a} gives {a, b}.
            result.RemoveAll(right, "{0}");
            return result;
        }

        public static implicit operator string[](StringList list)
        {
            var result = new string[list.Count];
            var index = 0;
            foreach (var @string in list)
            {
                result[index] = @string;
                index++;
            }
            return result;
        }

        #endregion
        #region Constructors

        public StringList() { }

        public StringList(int capacity)
            : base(capacity) { }

        public StringList(System.Collections.IEnumerable enumerable, string itemFormat = "{0}")
        {
            AddRange(enumerable, itemFormat);
        }

        public StringList(params string[] stringArray)
        {
            AddRange(stringArray, "{0}");
        }

        public StringList(StringList stringList)
        {
            AddRange(stringList, "{0}");
        }

        #endregion
        #region Methods

        public void AddRange(System.Collections.IEnumerable enumerable, string itemFormat = "{0}")
        {
            foreach (var item in enumerable)
            {
                // A null item formats as an empty string, so it is added as "" rather than null.
                Add(string.Format(itemFormat, item));
            }
        }

        public void AddCommaList(string commaList)
        {
            // Pieces that are empty or only whitespace are skipped and the rest are trimmed, so "
            // a, ,b " adds "a" and "b".
            var values = commaList.Split(',');
            foreach (var value in values)
            {
                if (StringEx.IsVisible(value))
                {
                    Add(value.Trim());
                }
            }
        }

        public void Union(System.Collections.IEnumerable enumerable, string itemFormat = "{0}")
        {
            foreach (var item in enumerable)
            {
                var @string = string.Format(itemFormat, item);
                // Contains checks the list as it grows, so duplicates within the input are added
                // once, while duplicates already in the list stay.
                if (!Contains(@string))
                {
                    Add(@string);
                }
            }
        }

        public void Intersect(System.Collections.IEnumerable enumerable, string itemFormat = "{0}")
        {
            var index = 0;
            // The index only advances when an element is kept, since RemoveAt shifts the next
            // element into the current slot. The enumerable is walked again for every element, so
            // it must allow repeated enumeration.
            while (index < Count)
            {
                var self = this[index];
                var found = false;
                foreach (var item in enumerable)
                {
                    var other = string.Format(itemFormat, item);
                    if (other == self)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    RemoveAt(index);
                }
                else
                {
                    index++;
                }
            }
        }

        public void RemoveAll(System.Collections.IEnumerable enumerable, string itemFormat = "{0}")
        {
            foreach (var item in enumerable)
            {
                var @string = string.Format(itemFormat, item);
                Remove(@string);
            }
        }

        public int IndexOf(Predicate<string> predicate)
        {
            for (var index = 0; index < Count; index++)
            {
                if (predicate(this[index]))
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns 0 for an empty list.
        /// </summary>
        public int CalcMaxLength()
        {
            var maxLength = 0;
            foreach (var text in this)
            {
                maxLength = Math.Max(maxLength, text.Length);
            }
            return maxLength;
        }

        public StringList Copy()
        {
            return new StringList(this);
        }

        public string ToSymbolString()
        {
            var s = new System.Text.StringBuilder("{");
            for (int i = 0; i < Count; i++)
            {
                if (i > 0) s.Append(", ");
                // Each element goes through the string extension ToSymbolString, and an empty list
                // gives "{}".
                s.Append(this[i].ToSymbolString());
            }
            s.Append("}");
            return s.ToString();
        }

        public override string ToString()
        {
            return ((IEnumerable)this).ToString("{", ", ", "}");
        }

        #endregion
        #region ICloneable Member

        public virtual object Clone()
        {
            // Builds a new list through the copy constructor, the same as Copy.
            return new StringList(this);
        }

        #endregion
    }
   
}
