// Stand-in for WMI (System.Management), which Mono does not implement: only the members that
// ApplicationInfo.CollectMACAddresses calls. The one class it asks for,
// Win32_NetworkAdapterConfiguration, is answered from this machine's own network adapters
// (System.Net.NetworkInformation): MacAddress (null where the adapter has none) and IPEnabled.
// Referenced instead of the framework's assembly only when not building on Windows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    /// <summary>
    /// A WMI class; its instances are read when GetInstances is called.
    /// </summary>
    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The instances of the class. Throws ManagementException for a class this stand-in does
        /// not know.
        /// </summary>
        public ManagementObjectCollection GetInstances()
        {
            if (path != "Win32_NetworkAdapterConfiguration")
            {
                throw new ManagementException("Invalid class " + path);
            }
            List<ManagementObject> adapters = new List<ManagementObject>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
                ManagementObject mo = new ManagementObject();
                // WMI writes the address as six upper-case hex pairs joined by colons.
                mo.properties["MacAddress"] = mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
                mo.properties["IPEnabled"] = adapter.Supports(NetworkInterfaceComponent.IPv4) || adapter.Supports(NetworkInterfaceComponent.IPv6);
                adapters.Add(mo);
            }
            return new ManagementObjectCollection(adapters);
        }
    }

    /// <summary>
    /// One instance of a WMI class; its properties are read by name.
    /// </summary>
    public class ManagementObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                {
                    throw new ManagementException("Not found " + propertyName);
                }
                return value;
            }
        }
    }

    /// <summary>
    /// The instances GetInstances found.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    /// <summary>
    /// A WMI error.
    /// </summary>
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
