/*
 * Holds one creditor read from a configuration text. The name comes from a "Kred<digits> = value"
 * line, the values of its "Line<digits> =" lines are kept in file order, and the value of its last
 * "Help<digits> =" line is kept as the help name. Instances come only from Create, which returns
 * null for text that does not match; after that, AddLine is fed the creditor's body lines one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WelleTro.ZaldaNix
{
    public class Kreditor
    {
        private string name = string.Empty;
        private List<string> lines = new List<string>();
        private string helpPDFname = string.Empty;

        private Kreditor(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// The pattern is anchored at both ends, so only a line starting with "Kred" counts. For
        /// example, "Kred12 = Acme " gives the name "Acme", taken from group 2 and trimmed.
        /// </summary>
        public static Kreditor Create(string line)
        {
            Regex nameExpression = new Regex(@"(^Kred\d*\s*=)(.*$)");
            MatchCollection nameMatches = nameExpression.Matches(line);
            if (nameMatches.Count == 1 && nameMatches[0].Groups.Count == 3)
            {
                return new Kreditor(nameMatches[0].Groups[2].Value.Trim());
            }
            return null;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string[] Lines
        {
            get
            {
                // Returns a copy, so callers cannot change the stored list through it.
                return lines.ToArray();
            }
        }

        public string HelpPDFname
        {
            get
            {
                return helpPDFname;
            }
        }
        
        /// <summary>
        /// Blank lines and lines that match neither the "Line" nor the "Help" pattern are dropped
        /// without error. A later Help line overwrites an earlier one.
        /// </summary>
        public void AddLine( string line)
        {
            line = line.Trim();
            if(line.Length == 0)
            {
                return;
            }
            Regex lineExpression = new Regex(@"(^Line\d*\s*=)(.*$)");
            
            MatchCollection matches = lineExpression.Matches(line); 
            if(matches.Count == 1)
            {
                if (matches[0].Groups.Count == 3)
                {
                    lines.Add(matches[0].Groups[2].Value.Trim());
                }
            }
            else
            {
                Regex helpExpression = new Regex(@"(^Help\d*\s*=)(.*$)");
                MatchCollection helpMatches = helpExpression.Matches(line); 
                if(helpMatches.Count == 1 && helpMatches[0].Groups.Count == 3)
                {
                    helpPDFname = helpMatches[0].Groups[2].Value.Trim();
                }
            }
        }

        public override string ToString()
        {
            return name;
        }

    }
}
