/*
 * Builds and reads an XML snapshot of the running program and its machine. Scalar values are
 * attributes on a root ApplicationInfo element, and repeated data sits in child lists for modules,
 * contracts, mandators and MAC addresses. The parameterless constructor creates that skeleton and
 * fills in program, user, operating system, runtime, drive and MAC data itself; the XmlDocument
 * constructor wraps an existing document instead. Setters and Add methods write into the shared
 * xmlDoc, and getters read it back by the same attribute and element names, so a name changed on
 * one side must also change on the other. The finished document is exposed through XmlDoc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Reflection;

namespace WelleTro.Shared.SELLAZAOnlineUpdate
{
    /// <summary>
    /// Application Informationen
    /// </summary> 
    public class ApplicationInfo
    {
        #region ModuleInfo
        /// <summary>
        /// Immutable name/version pair that ModuleInfos builds from each child's Name and Version
        /// attributes, as written by AddModuleInfo.
        /// </summary>
        public class ModuleInfo
        {
            string name = string.Empty;
            string version = string.Empty;

            public ModuleInfo(string name, string version)
            {
                this.name = name;
                this.version = version;
            }

            public string Name
            {
                get { return name; }
            }
            public string Version
            {
                get { return version; }
            }
        }
        #endregion

        #region ContractInfo
        /// <summary>
        /// Immutable triple that ContractInfos builds from the Number, TechBankName and
        /// ConnectionTypeName attributes that AddContractInfo writes on each ContractInfo element.
        /// </summary>
        public class ContractInfo
        {
            string contractNumber = string.Empty;
            string bankTechnicalName = string.Empty;
            string connectionTypeName = string.Empty;

            public ContractInfo(string contractNumber, string bankTechnicalName, string connectionTypeName)
            {
                this.contractNumber = contractNumber;
                this.bankTechnicalName = bankTechnicalName;
                this.connectionTypeName = connectionTypeName;
            }

            public string ContractNumber
            {
                get { return contractNumber; }
            }
            public string BankTechnicalName
            {
                get { return bankTechnicalName; }
            }
            public string ConnectionTypeName
            {
                get { return connectionTypeName; }
            }
        }

        #endregion

        #region MandatorInfo
        /// <summary>
        /// Immutable triple that MandatorInfos builds from the Name, Type and Version attributes
        /// written by AddMandatorInfo; Type and Version land in the databaseType and
        /// databaseVersion fields.
        /// </summary>
        public class MandatorInfo
        {
            string mandatorName = string.Empty;
            string databaseType = string.Empty;
            string databaseVersion = string.Empty;

            public MandatorInfo(string mandatorName, string databaseType, string databaseVersion)
            {
                this.mandatorName = mandatorName;
                this.databaseType = databaseType;
                this.databaseVersion = databaseVersion;
            }

            public string MandatorName
            {
                get { return mandatorName; }
            }
            public string DatabaseType
            {
                get { return databaseType; }
            }
            public string DatabaseVersion
            {
                get { return databaseVersion; }
            }
        }

        #endregion

        #region MACAddress
        /// <summary>
        /// Datenstruktur für MAC-Adresse.
        /// </summary>
        public class MACAddress
        {
            string macAddress = string.Empty;
            public MACAddress(string macAddress)
            {
                this.macAddress = macAddress;
            }

            public string MacAddress
            {
                get { return macAddress; }
            }
        }
        #endregion

        /// <summary>
        /// The only state of the class: every getter, setter and Add method works on this document.
        /// It is null only if the second constructor is given null, and the setters then throw
        /// ArgumentNullException.
        /// </summary>
        XmlDocument xmlDoc;

        #region Konstruktoren
        /// <summary>
        /// Builds the skeleton first. The root, an empty UserInfo and the four list containers must
        /// exist before the SetApplicationInfo, CollectMACAddresses and SetDriveType calls below,
        /// because those calls find their nodes by XPath and would get null otherwise.
        /// </summary>
        public ApplicationInfo()
        {
            xmlDoc = new XmlDocument();

            XmlNode applicationInfo = xmlDoc.CreateElement(@"ApplicationInfo");
            // The root is appended to the document itself, so it becomes the document element that
            // the relative path "ApplicationInfo" in every SelectSingleNode call matches.
            xmlDoc.AppendChild(applicationInfo);
            XmlNode userInfo = xmlDoc.CreateElement(@"UserInfo");
            applicationInfo.AppendChild(userInfo);

            // ModuleInfo's Child-Node erzeugen
            XmlNode modulesNode = xmlDoc.CreateElement(@"ModuleInfos");
            applicationInfo.AppendChild(modulesNode);

            // ContractInfos Child-Node erzeugen
            XmlNode contractInfoNode = xmlDoc.CreateElement(@"ContractInfos");
            applicationInfo.AppendChild(contractInfoNode);

            // MandatorInfo's Child-Node erzeugen
            XmlNode mandatorNode = xmlDoc.CreateElement(@"MandatorInfos");
            applicationInfo.AppendChild(mandatorNode);

            // MAC-Address's Child-Node erzeugen
            XmlNode macAdressNode = xmlDoc.CreateElement(@"MACAddresses");
            applicationInfo.AppendChild(macAdressNode);

            // neue Attribute hinzufügen            
            this.SetApplicationInfo("ProgramVersion", Application.ProductVersion);
            this.SetApplicationInfo("ProgramBuild", Assembly.GetEntryAssembly().GetName().Version.ToString());
            this.SetApplicationInfo("UserName", Environment.UserName);
            this.SetApplicationInfo("OperatingSystem", Environment.OSVersion.VersionString);
            this.SetApplicationInfo("Platform", Environment.OSVersion.Platform.ToString());
            this.SetApplicationInfo("ServicePack", Environment.OSVersion.ServicePack.ToString());
            this.SetApplicationInfo("DotNetVersion", Environment.Version.ToString());
            // ProgramPath is the base directory of the current application domain, not the
            // executable file path that SetDriveType reads.
            this.SetApplicationInfo("ProgramPath", AppDomain.CurrentDomain.BaseDirectory);

            // vorhandene MAC-Addressen saven
            this.CollectMACAddresses();

            //DriveType setzen 
            this.SetDriveType();

        }

        /// <summary>
        /// Zugriff auf interne XML-Datei, wenn diese schon existiert. Insbesondere für Lizenzserver.
        /// </summary>
        public ApplicationInfo(XmlDocument xmlDoc)
        {
            // Takes the document as given, without building nodes or collecting data. The caller
            // must supply a document whose root element is ApplicationInfo and which has the list
            // containers; otherwise the lookups return null and the list getters and Add methods
            // fail on it.
            this.xmlDoc = xmlDoc;
        }
        #endregion


        /// <summary>
        /// Returns the field itself, so changes made through this reference show up in every getter
        /// and vice versa.
        /// </summary>
        public XmlDocument XmlDoc
        {
            get { return xmlDoc; }
        }

        #region ApplicationInfo's getter
        #region GetApplicationInfo
        /// <summary>
        /// Looks the name up among the root element's attributes. It returns null when the
        /// attribute is absent, so callers can tell a value that was never written from one written
        /// as an empty string, which comes back as "".
        /// </summary>
        string GetApplicationInfo(string attributeName)
        {
            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = (XmlAttribute)applicationInfo.Attributes.GetNamedItem(attributeName);
            if (attr != null)
            {
                return attr.Value.ToString();
            }
            return null;
        }
        #endregion

        public int? PatchState
        {
            get
            {
                // PatchState:   -1  - Fehler bei Updateverarbeitung
                //                0  - keine Updates vorhanden
                //                1  - Updates kopiert, Neustart erforderlich
                string sPatchState = this.GetApplicationInfo("PatchState");
                int iPatchState = 0;
                // A missing attribute (null) and the empty string that SetPatchState(null) stores
                // both fail int.TryParse and give null. A stored "1" gives 1, and "-1" gives -1.
                if (int.TryParse(sPatchState, out iPatchState))
                {
                    return iPatchState;
                }
                return null;
            }
        }

        public int? SoftwareProduct
        {
            get
            {
                // Kennung des zu aktualisierenden Programmpaketes
                string sSoftwareProduct = this.GetApplicationInfo("SoftwareProduct");
                // Only a missing or empty value gives null here. Unlike PatchState, a value that
                // is present but not an integer, such as "x", fails TryParse, leaves 0 in
                // iSoftwareProduct and is returned as 0.
                if (String.IsNullOrEmpty(sSoftwareProduct))
                {
                    return null;
                }

                int iSoftwareProduct;
                int.TryParse(sSoftwareProduct, out iSoftwareProduct);
                return iSoftwareProduct;
            }
        }

        /// <summary>
        /// These getters return the attribute text unchanged, or null when it was never written.
        /// Within this class, DatabaseEngine, GUID, LicenseKey, OEMBank, BaseDataPath and
        /// RootDataPath are written only by their setters, so they stay null on a fresh instance
        /// until those setters are called.
        /// </summary>
        public string ProgramVersion { get { return this.GetApplicationInfo("ProgramVersion"); } }

        public string ProgramBuild { get { return this.GetApplicationInfo("ProgramBuild"); } }

        public string OperatingSystem { get { return this.GetApplicationInfo("OperatingSystem"); } }

        public string Platform { get { return this.GetApplicationInfo("Platform"); } }

        public string OSServicePack { get { return this.GetApplicationInfo("ServicePack"); } }

        public string DatabaseEngine { get { return this.GetApplicationInfo("DatabaseEngine"); } }

        public string DriveType { get { return this.GetApplicationInfo("DriveType"); } }

        public string GUID { get { return this.GetApplicationInfo("GUID"); } }

        public int? License
        {
            get
            {
                // The attribute name is "Licensetype" with a lower-case t, matching SetLicense.
                // Parsing follows SoftwareProduct: missing or empty gives null, and non-numeric
                // text gives 0.
                string sLicense = this.GetApplicationInfo("Licensetype");
                if (string.IsNullOrEmpty(sLicense))
                {
                    return null;
                }
                int iLicense;
                int.TryParse(sLicense, out iLicense);
                return iLicense;
            }
        }

        public string LicenseKey
        {
            get { return this.GetApplicationInfo("LicenseKey"); }
        }

        public string DotNetVersion { get { return this.GetApplicationInfo("DotNetVersion"); } }

        public string OEMBank { get { return this.GetApplicationInfo("OEMBank"); } }

        public string UserName { get { return this.GetApplicationInfo("UserName"); } }

        /// <summary>
        /// Reads from the UserInfo element, where SetMandatorName writes it; null when it is absent.
        /// </summary>
        public string MandatorName
        {
            get
            {
                // The path ends on the attribute axis, so SelectSingleNode returns the
                // MandatorName attribute node itself and its Value is the stored name.
                XmlNode mandatorName = xmlDoc.SelectSingleNode(@"ApplicationInfo/UserInfo/@MandatorName");
                return mandatorName == null ? null : mandatorName.Value;
            }
        }

        public string BaseDataPath { get { return this.GetApplicationInfo("BaseDataPath"); } }

        public string RootDataPath { get { return this.GetApplicationInfo("RootDataPath"); } }

        public string ProgramPath { get { return this.GetApplicationInfo("ProgramPath"); } }
        
        public ContractInfo[] ContractInfos
        {
            get
            {
                // Each read builds a new array with one entry per child of ContractInfos, in
                // document order; an empty container gives an empty array.
                XmlNode contractInfoNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/ContractInfos");
                List<ContractInfo> lstContractInfo = new List<ContractInfo>();
                foreach (XmlNode selectedNode in contractInfoNode.ChildNodes)
                {
                    // Every child must carry all three attributes: a missing one leaves its
                    // XmlAttribute null, and reading .Value then throws NullReferenceException.
                    XmlAttribute attrNumber = (XmlAttribute)selectedNode.Attributes.GetNamedItem(@"Number");
                    XmlAttribute attrBank = (XmlAttribute)selectedNode.Attributes.GetNamedItem(@"TechBankName");
                    XmlAttribute attrType = (XmlAttribute)selectedNode.Attributes.GetNamedItem(@"ConnectionTypeName");
                    lstContractInfo.Add(new ContractInfo(attrNumber.Value, attrBank.Value, attrType.Value));
                }
                return lstContractInfo.ToArray();
            }
        }

        public MandatorInfo[] MandatorInfos
        {
            get
            {
                // Same pattern as ContractInfos: each child of MandatorInfos must have Name, Type
                // and Version, or the .Value read throws.
                XmlNode mandatorInfoNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/MandatorInfos");
                List<MandatorInfo> lstMandatorInfo = new List<MandatorInfo>();
                foreach (XmlNode selectedNode in mandatorInfoNode.ChildNodes)
                {
                    XmlAttribute attrName = (XmlAttribute)selectedNode.Attributes.GetNamedItem(@"Name");
                    XmlAttribute attrType = (XmlAttribute)selectedNode.Attributes.GetNamedItem(@"Type");
                    XmlAttribute attrVersion = (XmlAttribute)selectedNode.Attributes.GetNamedItem(@"Version");
                    lstMandatorInfo.Add(new MandatorInfo(attrName.Value, attrType.Value, attrVersion.Value));
                }
                return lstMandatorInfo.ToArray();
            }
        }

        public MACAddress[] MACAddresses
        {
            get
            {
                XmlNode macAddressNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/MACAddresses");
                List<MACAddress> lstMACAddress = new List<MACAddress>();
                // Reads the Address attribute of every child node in the container, whatever the
                // child's element name, so it picks up each entry that SetMACAddress appends.
                foreach (XmlNode selectedMACAddressNode in macAddressNode.ChildNodes)
                {
                    XmlAttribute attrAddress = (XmlAttribute)selectedMACAddressNode.Attributes.GetNamedItem(@"Address");
                    lstMACAddress.Add(new MACAddress(attrAddress.Value));
                }
                return lstMACAddress.ToArray();
            }
        }

        public ModuleInfo[] ModuleInfos
        {
            get
            {
                // Same pattern for modules: each ModuleInfo child needs Name and Version, and
                // AddModuleInfo always writes both.
                XmlNode modulesNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/ModuleInfos");
                List<ModuleInfo> lstModuleInfo = new List<ModuleInfo>();
                foreach (XmlNode selectedModuleNode in modulesNode.ChildNodes)
                {
                    XmlAttribute attrName = (XmlAttribute)selectedModuleNode.Attributes.GetNamedItem(@"Name");
                    XmlAttribute attrVersion = (XmlAttribute)selectedModuleNode.Attributes.GetNamedItem(@"Version");
                    lstModuleInfo.Add(new ModuleInfo(attrName.Value, attrVersion.Value));
                }
                return lstModuleInfo.ToArray();
            }
        }
        #endregion

        #region ApplicationInfo's setter
        #region SetApplicationInfo
        /// <summary>
        /// Shared writer for the constructor's scalar values and for SetOEMBankId. It stores the
        /// value verbatim with no argument check. XmlAttributeCollection.Append replaces an
        /// existing attribute of the same name, so writing a name twice keeps only the latest
        /// value.
        /// </summary>
        void SetApplicationInfo(string attributeName, string value)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }
          
            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");

            XmlAttribute attr = xmlDoc.CreateAttribute(attributeName);
            attr.Value = value;
            applicationInfo.Attributes.Append(attr);
        }
        #endregion

        /// <summary>
        /// PatchState setzen        
        /// </summary>        
        /// <param name="patchState">Status der Updateroutine</param>
        public void SetPatchState(int? patchState)
        {
            // PatchState:  -1  - Fehler bei Updateverarbeitung
            //               0  - keine Updates vorhanden
            //               1  - Updates kopiert, Neustart erforderlich

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            // Null is stored as an empty PatchState attribute rather than removing the attribute,
            // and PatchState then reads it back as null. Append replaces any earlier PatchState
            // value.
            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("PatchState");
            attr.Value = string.Empty;
            if (patchState.HasValue)
            {
                attr.Value = patchState.ToString();
            }
            applicationInfo.Attributes.Append(attr);
        }

        public void SetSoftwareProduct(int? softwareProduct)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("SoftwareProduct");
            // Null is stored as "" and read back by SoftwareProduct as null; for example, 7 is
            // stored as "7" and read back as 7.
            attr.Value = (softwareProduct == null) ? string.Empty : softwareProduct.ToString();
            applicationInfo.Attributes.Append(attr);
        }

        public void SetDatabaseEngine(string dbengine)
        {
            // The argument is checked before the document, so a null or empty engine raises
            // ArgumentOutOfRangeException even when xmlDoc is also null.
            if (string.IsNullOrEmpty(dbengine))
            {
                throw new ArgumentOutOfRangeException("DB-Engine");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("DatabaseEngine");
            attr.Value = string.IsNullOrEmpty(dbengine) ? "?" : dbengine;
            applicationInfo.Attributes.Append(attr);
        }

        /// <summary>
        /// Public overload that overrides the value the constructor took from the executable's
        /// drive: Append replaces the existing DriveType attribute with this one.
        /// </summary>
        public void SetDriveType(string drivetype)
        {
            if (string.IsNullOrEmpty(drivetype))
            {
                throw new ArgumentOutOfRangeException("Drivetype");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("DriveType");
            attr.Value = string.IsNullOrEmpty(drivetype) ? "?" : drivetype;
            applicationInfo.Attributes.Append(attr);
        }

        public void SetLicense(int? license)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("Licensetype");
            // Null is stored as "", which License reads back as null; for example, 3 is stored as
            // "3" under the attribute name "Licensetype".
            attr.Value = (license == null) ? string.Empty : license.ToString();
            applicationInfo.Attributes.Append(attr);
        }

        /// <summary>
        /// Stores the key verbatim on the root. A null or empty key is rejected with
        /// ArgumentOutOfRangeException, and a second call replaces the first key.
        /// </summary>
        public void SetLicenseKey(string lizenzkey)
        {
            if (string.IsNullOrEmpty(lizenzkey))
            {
                throw new ArgumentOutOfRangeException("LicenseKey");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("LicenseKey");
            attr.Value = string.IsNullOrEmpty(lizenzkey) ? "?" : lizenzkey;
            applicationInfo.Attributes.Append(attr);
        }

        /// <summary>
        /// Stores the identifier text as given on the root; any non-empty string is accepted, and
        /// GUID returns it unchanged.
        /// </summary>
        public void SetGUID(string GUID)
        {
            if (string.IsNullOrEmpty(GUID))
            {
                throw new ArgumentOutOfRangeException("GUID");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("GUID");
            attr.Value = string.IsNullOrEmpty(GUID) ? "?" : GUID;
            applicationInfo.Attributes.Append(attr);
        }

        /// <summary>
        /// Stores the id as decimal text through SetApplicationInfo, so 42 becomes "42" and OEMBank
        /// returns "42" as a string. Unlike most setters, this one has no argument check.
        /// </summary>
        public void SetOEMBankId(int oemBankId)
        {
            this.SetApplicationInfo("OEMBank", oemBankId.ToString());
        }

        public void SetMandatorName(string mandatorName)
        {
            if (string.IsNullOrEmpty(mandatorName))
            {
                throw new ArgumentOutOfRangeException("mandatorName");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            // Writes to UserInfo rather than the root, so only the MandatorName getter, which
            // reads the UserInfo path, sees this value; GetApplicationInfo would not find it.
            XmlNode userInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo/UserInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("MandatorName");
            attr.Value = string.IsNullOrEmpty(mandatorName) ? "?" : mandatorName;
            userInfo.Attributes.Append(attr);
        }

        /// <summary>
        /// Stores the path as given on the root; a null or empty path is rejected, and a later call
        /// replaces the earlier value.
        /// </summary>
        public void SetBaseDataPath(string baseDataPath)
        {
            if (string.IsNullOrEmpty(baseDataPath))
            {
                throw new ArgumentOutOfRangeException("baseDataPath");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");
            XmlAttribute attr = xmlDoc.CreateAttribute("BaseDataPath");
            attr.Value = string.IsNullOrEmpty(baseDataPath) ? "?" : baseDataPath;
            applicationInfo.Attributes.Append(attr);
        }

        /// <summary>
        /// Same rules as SetBaseDataPath, under the separate RootDataPath attribute.
        /// </summary>
        public void SetRootDataPath(string rootDataPath)
        {
            if (string.IsNullOrEmpty(rootDataPath))
            {
                throw new ArgumentOutOfRangeException("rootDataPath");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode applicationInfo = xmlDoc.SelectSingleNode(@"ApplicationInfo");

            XmlAttribute attr = xmlDoc.CreateAttribute("RootDataPath");
            attr.Value = string.IsNullOrEmpty(rootDataPath) ? "?" : rootDataPath;
            applicationInfo.Attributes.Append(attr);
        }
        #endregion

        /// <summary>
        /// Queries the WMI class Win32_NetworkAdapterConfiguration and adds one entry for each
        /// instance that has a MacAddress and has IPEnabled true, without merging repeated
        /// addresses. No exception is caught here, so a WMI failure propagates out of the
        /// parameterless constructor.
        /// </summary>
        private void CollectMACAddresses()
        {
            ManagementClass mgmt = new ManagementClass("Win32_NetworkAdapterConfiguration");
            if (mgmt != null)
            {
                ManagementObjectCollection moc = mgmt.GetInstances();
                if (moc != null)
                {
                    foreach (ManagementObject mo in moc)
                    {
                        // An adapter is recorded if it has a MAC address and IPEnabled set to
                        // true, whether or not a WINS server is configured for it.
                        if (mo["MacAddress"] != null)
                        {
                            // IPEnabled is read as a boolean property of
                            // Win32_NetworkAdapterConfiguration. The cast assumes WMI returns a
                            // value for it on every instance that passed the check above.
                            if (((bool)mo["IPEnabled"]))
                            {
                                // WMI reports the address as colon-separated hex pairs such as
                                // "00:1A:2B:3C:4D:5E", and that text is stored unchanged.
                                this.SetMACAddress(mo["MacAddress"].ToString());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends one new child with an Address attribute under the MACAddresses container on each
        /// call. The container must already exist, and the parameterless constructor creates it
        /// before CollectMACAddresses runs.
        /// </summary>
        private void SetMACAddress(string macAddress)
        {
            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode macAddressesNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/MACAddresses");

            // MAC Node erzeugen
            XmlNode macAddressNode = xmlDoc.CreateElement("MACAddresses");
            macAddressesNode.AppendChild(macAddressNode);

            XmlAttribute attr = xmlDoc.CreateAttribute(@"Address");
            attr.Value = macAddress;
            macAddressNode.Attributes.Append(attr);
        }
                
        private void SetDriveType()
        {
            // DriveInfo takes the root of the full executable path, so "C:\Programs\App\app.exe"
            // on a local disk is recorded as "Fixed". DriveInfo does not accept a UNC path and
            // throws ArgumentException for one.
            DriveInfo drive = new DriveInfo(Application.ExecutablePath);
            this.SetApplicationInfo("DriveType", drive.DriveType.ToString());
        }

        /// <summary>
        /// All three arguments are required. Each call appends a separate ContractInfo element,
        /// even for a number already present, and ContractInfos reads these back in the order they
        /// were added.
        /// </summary>
        public void AddContractInfo(string number, string techbankname, string connectiontypename)
        {
            if (string.IsNullOrEmpty(number))
            {
                throw new ArgumentOutOfRangeException("name");
            }

            if (string.IsNullOrEmpty(techbankname))
            {
                throw new ArgumentOutOfRangeException("techbankname");
            }

            if (string.IsNullOrEmpty(connectiontypename))
            {
                throw new ArgumentOutOfRangeException("connectiontypename");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            XmlNode contractInfoNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/ContractInfos");
            XmlNode contractInfoChildNode = xmlDoc.CreateElement("ContractInfo");
            contractInfoNode.AppendChild(contractInfoChildNode);
            XmlAttribute attrNumber = xmlDoc.CreateAttribute(@"Number");
            attrNumber.Value = number;
            contractInfoChildNode.Attributes.Append(attrNumber);
            XmlAttribute attrTechBankName = xmlDoc.CreateAttribute(@"TechBankName");
            attrTechBankName.Value = string.IsNullOrEmpty(techbankname) ? "?" : techbankname;
            contractInfoChildNode.Attributes.Append(attrTechBankName);
            XmlAttribute attrConnectionTypeName = xmlDoc.CreateAttribute(@"ConnectionTypeName");
            attrConnectionTypeName.Value = string.IsNullOrEmpty(connectiontypename) ? "?" : connectiontypename;
            contractInfoChildNode.Attributes.Append(attrConnectionTypeName);
        }

        /// <summary>
        /// Only name is required. A null or empty version is stored as "?", so
        /// AddModuleInfo("Core", null) is later reported by ModuleInfos with Version "?".
        /// </summary>
        public void AddModuleInfo(string name, string version)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentOutOfRangeException("name");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            // ModuleInfo's Child Nodes erzeugen
            XmlNode modulesNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/ModuleInfos");
            XmlNode modulNode = xmlDoc.CreateElement("ModuleInfo");
            modulesNode.AppendChild(modulNode);
            
            // Attribute hinzufügen
            XmlAttribute attrName = xmlDoc.CreateAttribute(@"Name");
            attrName.Value = name;
            modulNode.Attributes.Append(attrName);

            XmlAttribute attrVersion = xmlDoc.CreateAttribute(@"Version");
            attrVersion.Value = string.IsNullOrEmpty(version) ? "?" : version;
            modulNode.Attributes.Append(attrVersion);
        }

        /// <summary>
        /// Only name is required; an empty type or version becomes "?". For example,
        /// AddMandatorInfo("Main", "", null) stores Type "?" and Version "?", and MandatorInfos
        /// returns those values.
        /// </summary>
        public void AddMandatorInfo(string name, string type, string version)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentOutOfRangeException("name");
            }

            if (xmlDoc == null)
            {
                throw new ArgumentNullException(@"xmlDoc");
            }

            // MandatorInfo's Child Nodes erzeugen
            XmlNode mandatorNode = xmlDoc.SelectSingleNode(@"ApplicationInfo/MandatorInfos");
            XmlNode mandatorChildNode = xmlDoc.CreateElement("MandatorInfo");
            mandatorNode.AppendChild(mandatorChildNode);

            // Attribute hinzufügen
            XmlAttribute attrMandatorName = xmlDoc.CreateAttribute(@"Name");
            attrMandatorName.Value = name;
            mandatorChildNode.Attributes.Append(attrMandatorName);

            XmlAttribute attrDatabaseType = xmlDoc.CreateAttribute(@"Type");
            attrDatabaseType.Value = string.IsNullOrEmpty(type) ? "?" : type;
            mandatorChildNode.Attributes.Append(attrDatabaseType);

            XmlAttribute attrDatabaseVersion = xmlDoc.CreateAttribute(@"Version");
            attrDatabaseVersion.Value = string.IsNullOrEmpty(version) ? "?" : version;
            mandatorChildNode.Attributes.Append(attrDatabaseVersion);
        }
    }
}
