/*
 * Wraps an XML document whose root element carries a customer's address as attributes, and exposes
 * each attribute through a read-only property. Every property reads its attribute again from the
 * held document on each access, so nothing is cached. GetFormattedAddress joins those properties
 * into a multi-line block: the postal lines first, then an empty line, then contact lines labelled
 * from Strings and separated by tabs. Instances come from OnlineUpdate.GetAddressInfo, which
 * builds the document from a service reply.
 */
using System;
using System.Xml;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    /// <summary>
    /// Adress Information
    /// </summary>
    public class AddressInfo
    {
        /// <summary>
        /// Xml Daten
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// Instantiates AddressInfo-Class
        /// </summary>
        /// <param name="xmlDoc">XML Daten</param>
        public AddressInfo(XmlDocument xmlDoc)
        {
            // The document is kept by reference, not copied. All properties look only at its
            // DocumentElement, so that element must exist before any property is read.
            this.xmlDoc = xmlDoc;
        }

        /// <summary>
        /// Liefert den Lizenzschlüssel
        /// </summary>
        public string LicenseKey
        {
            get
            {
                return GetString("LicenseKey");
            }
        }

        /// <summary>
        /// Liefert die EMail-Adresse
        /// </summary>
        public string EMail
        {
            get
            {
                return GetString("EMail");
            }
        }

        /// <summary>
        /// Liefert die OxID Kundennummer
        /// </summary>
        public Nullable<int> OxCustNr
        {
            get
            {
                // Yields null when the OxCustNr attribute holds text that is not a 32-bit integer,
                // such as "" or "12a".
                return GetInteger("OxCustNr");
            }
        }

        /// <summary>
        /// Liefert die Firma
        /// </summary>
        public string Enterprise
        {
            get
            {
                return GetString("Enterprise");
            }
        }

        /// <summary>
        /// Liefert den Titel
        /// </summary>
        public string Title
        {
            get
            {
                return GetString("Title");
            }
        }
        
        /// <summary>
        /// Liefert den Vornamen
        /// </summary>
        public string FirstName
        {
            get
            {
                return GetString("FirstName");
            }
        }

        /// <summary>
        /// Liefert den Nachnamen
        /// </summary>
        public string LastName
        {
            get
            {
                return GetString("LastName");
            }
        }

        /// <summary>
        /// Liefert die Strasse
        /// </summary>
        public string Street
        {
            get
            {
                return GetString("Street");
            }
        }

        /// <summary>
        /// Liefert die Hausnummer
        /// </summary>
        public string StreetNr
        {
            get
            {
                return GetString("StreetNr");
            }
        }

        /// <summary>
        /// Liefert das Addon
        /// </summary>
        public string Annex
        {
            get
            {
                return GetString("Annex");
            }
        }

        /// <summary>
        /// Liefert den Ort
        /// </summary>
        public string City
        {
            get
            {
                return GetString("City");
            }
        }

        /// <summary>
        /// Liefert die PLZ
        /// </summary>
        public string Zip
        {
            get
            {
                return GetString("Zip");
            }
        }

        /// <summary>
        /// Liefert die Telephonnummer
        /// </summary>
        public string Tel
        {
            get
            {
                return GetString("Tel");
            }
        }

        /// <summary>
        /// Liefert die Faxnummer
        /// </summary>
        public string Fax
        {
            get
            {
                return GetString("Fax");
            }
        }

        /// <summary>
        /// Liefert die formatierte Adresse
        /// </summary>
        /// <returns></returns>
        public string GetFormattedAddress()
        {
            // Starting empty lets AddLine skip the separator before the first line only.
            string address = string.Empty;

            // An empty Enterprise adds nothing visible here. A later empty value such as Annex
            // still leaves an empty line, because AddLine looks only at the length of the text
            // gathered so far.
            AddLine(ref address, this.Enterprise);
            // The parts are joined with single spaces whatever their content, so Title "" with
            // FirstName "A" and LastName "B" gives " A B" with a leading space.
            AddLine(ref address, string.Format("{0} {1} {2}", this.Title, this.FirstName, this.LastName));
            AddLine(ref address, string.Format("{0} {1}", this.Street, this.StreetNr));
            AddLine(ref address, this.Annex);
            AddLine(ref address, string.Format("{0} {1}", this.Zip, this.City));
            // The address is never empty at this point, so this adds a separator plus another line
            // break, which leaves one empty line between the postal block and the contact lines.
            AddLine(ref address, Environment.NewLine);
            // A tab separates the label from the value. An empty EMail still produces its label
            // line.
            AddLine(ref address, string.Format("{0}\t{1}", Strings.EMail, this.EMail));
            AddLine(ref address, string.Format("{0}\t{1}", Strings.Phone, this.Tel));
            AddLine(ref address, string.Format("{0}\t{1}", Strings.Fax, this.Fax));

            return address;
        }

        /// <summary>
        /// Adds a line to the address
        /// </summary>
        /// <param name="address">Addressline</param>
        /// <param name="line">New line</param>
        private void AddLine(ref string address, string line)
        {
            // The separator goes only between lines, never after the last one, so the result has
            // no trailing line break.
            if (address.Length > 0)
            {
                address = address + Environment.NewLine;
            }
            // Strings are immutable, so the ref parameter is what carries the longer text back to
            // the caller.
            address = address + line;
        }

        /// <summary>
        /// Liefert einen String
        /// </summary>
        /// <param name="attributeName">Name des Attributes</param>
        /// <returns>Wert</returns>
        private string GetString(string attributeName)
        {
            // GetNamedItem returns null for an absent attribute, so the cast yields null and the
            // Value access on the next line throws. Every property therefore needs its attribute
            // to be present on the root element.
            XmlAttribute xmlAttribute = (XmlAttribute)this.xmlDoc.DocumentElement.Attributes.GetNamedItem(attributeName);
            return xmlAttribute.Value;
        }

        /// <summary>
        /// Liefert einen Integer
        /// </summary>
        /// <param name="attributeName">Name des Attributes</param>
        /// <returns>Wert</returns>
        private Nullable<int> GetInteger(string attributeName)
        {
            // This is the same lookup as in GetString, so an absent OxCustNr attribute also throws
            // before any parsing. Only a value that is present but cannot be parsed maps to null.
            XmlAttribute xmlAttribute = (XmlAttribute)this.xmlDoc.DocumentElement.Attributes.GetNamedItem(attributeName);

            int value;
            // TryParse accepts surrounding whitespace and an optional sign, so " 42 " becomes 42.
            // It rejects values beyond the Int32 range, and those return null.
            if (Int32.TryParse(xmlAttribute.Value, out value))
            {
                return value;
            }
            else
            {
                return null;
            }
        }
    }
}
