/*
 * Loads creditor definitions from a reader-specific text file next to the executable and keeps
 * them as Kreditor objects. Load reads the file line by line, and lines inside a "[KREDITOR]"
 * section create creditors through Kreditor.Create. A later section whose bracketed header equals
 * a known creditor name sends its lines to that creditor's AddLine. Because GetKreditor only
 * searches creditors already read, the "[KREDITOR]" section must come before the sections it
 * names. An "AktCfgVersion" line in any section sets CfgVersion, which stays "0.0" if none
 * appears.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace WelleTro.ZaldaNix
{
    public class PeReConfig
    {
        private string cfgVersion = "0.0";

        public string CfgVersion
        {
            get { return cfgVersion; }
        }

        /// <summary>
        /// Filled only by Load, which appends without clearing the list, so a second call adds the
        /// same creditors again.
        /// </summary>
        private List<Kreditor> kreditoren = new List<Kreditor>();
       
        public Kreditor[] Kreditoren
        {
            get
            {
                return kreditoren.ToArray();
            }
        }

        public void Load()
        {
            StreamReader sr = null;
            try
            {
                string fileName;
                // The file name depends on the reader type held in the shared ReaderContext; every
                // other reader type uses the plain configuration file.
                if (ReaderContext.Instance.ReaderType == ReaderType.G150Check)
                {
                    fileName = "PeReConfigCheck.cci";
                }
                else if (ReaderContext.Instance.ReaderType == ReaderType.G515CheckCity)
                {
                    fileName = "PeReConfigCityCoupon.cci";
                }
                else
                {
                    fileName = "PeReConfig.cci";
                }
                fileName = Path.Combine(System.Windows.Forms.Application.StartupPath, fileName);
                if (!File.Exists(fileName))
                {
                    throw new FileNotFoundException(Properties.Resources.FileNotFound, fileName);
                }
                sr = new StreamReader(fileName, Encoding.Default);
                string zeile = sr.ReadLine();
                string aktSektionsname = string.Empty;
                Kreditor aktKreditor = null;
                Regex sektionExpression = new Regex(@"^\[.*\]$");
                Regex versionExpression = new Regex(@"(^AktCfgVersion\d*\s*=)(.*$)");
               
                while( !sr.EndOfStream)
                {
                    zeile = sr.ReadLine();
                    // Each line is trimmed before every test, so indented headers and keys are
                    // still recognised.
                    zeile = zeile.Trim();
                    MatchCollection versionMatches = versionExpression.Matches(zeile);
                    if (versionMatches.Count == 1 && versionMatches[0].Groups.Count == 3)
                    {
                        cfgVersion = versionMatches[0].Groups[2].Value.Trim();
                    }
                    if (sektionExpression.IsMatch(zeile))
                    {
                        aktSektionsname = zeile;
                        // A header with no matching creditor sets aktKreditor to null, so that
                        // section's lines reach no creditor. This includes "[KREDITOR]" itself,
                        // unless a creditor has that name.
                        aktKreditor = GetKreditor( zeile);
                        // neuer Kreditorenabschnitt
                    }
                    else
                    {
                        // Section names are compared case-insensitively here, while GetKreditor
                        // compares creditor names exactly.
                        if (string.Compare(aktSektionsname, "[KREDITOR]", true) == 0)
                        {
                            // Kreditor anlegen
                            if(!zeile.StartsWith("MaxKredi=") && zeile.Length > 0)
                            {
                                Kreditor neuerKreditor = Kreditor.Create(zeile);
                                if (neuerKreditor != null)
                                {
                                    if (neuerKreditor.Name.Length > 0)
                                    {
                                        kreditoren.Add(neuerKreditor);
                                    }
                                }
                            }
                        }
                        if (aktKreditor != null)
                        {
                            aktKreditor.AddLine( zeile);
                        }
                    }
                    
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }
        } //Load

        /// <summary>
        /// Strips at most one leading "[" and one trailing "]", then makes an exact, case-sensitive
        /// comparison, so "[Acme]" finds the creditor named "Acme". With duplicate names the first
        /// one read wins, and null comes back when none matches.
        /// </summary>
        public Kreditor GetKreditor(string name)
        {
            if (name.StartsWith("["))
            {
                name = name.Substring(1, name.Length - 1);
            }
            if (name.EndsWith("]"))
            {
                name = name.Substring(0, name.Length - 1);
            }
            foreach( Kreditor kreditor in kreditoren)
            {
                if (kreditor.Name == name)
                {
                    return kreditor;
                }
            }
            return null;
        }
    }
}
