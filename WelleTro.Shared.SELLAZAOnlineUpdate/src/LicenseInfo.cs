using System.Xml;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    /// <summary>
    /// Lizenz Information (Account-Daten eines Kunden)
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// Xml Daten
        /// </summary>
        private XmlDocument xmlDoc;

        /// <summary>
        /// Instantiates LicenseInfo-Class
        /// </summary>
        /// <param name="xmlDoc">XML Daten</param>
        public LicenseInfo(XmlDocument xmlDoc)
        {
            this.xmlDoc = xmlDoc;
        }
    }
}
