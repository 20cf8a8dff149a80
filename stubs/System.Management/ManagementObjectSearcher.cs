// Stand-in for System.Management, used off Windows: Mono's own assembly throws
// NotImplementedException. Only what ConsoleForm.CheckSupportOS calls: the query
// "Select Name from Win32_OperatingSystem", answered with this machine's OS name from /etc/os-release.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string m_strQuery;

        public ManagementObjectSearcher(string queryString)
        {
            m_strQuery = queryString;
        }

        /// <summary>
        /// Only a Name query on Win32_OperatingSystem is answered here; any other query throws
        /// ArgumentException, whereas System.Management runs any WMI query.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            Match match = Regex.Match(m_strQuery, @"^\s*select\s+(\w+)\s+from\s+Win32_OperatingSystem\s*$", RegexOptions.IgnoreCase);
            if (!match.Success || !match.Groups[1].Value.Equals("Name", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Unsupported query: " + m_strQuery);

            string strName = File.Exists("/etc/os-release")
                ? File.ReadAllLines("/etc/os-release").Where(l => l.StartsWith("PRETTY_NAME=")).Select(l => l.Substring(12).Trim('"')).FirstOrDefault()
                : null;
            // Name here is the os-release pretty name or the OSVersion string, not Windows'
            // bar-joined caption, folder and partition.
            return new ManagementObjectCollection(new ManagementObject("Name", strName ?? Environment.OSVersion.VersionString));
        }

        // Holds no handle; the answer is read from a file in Get.
        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly ManagementObject[] m_arrObjects;

        internal ManagementObjectCollection(params ManagementObject[] arrObjects)
        {
            m_arrObjects = arrObjects;
        }

        public IEnumerator GetEnumerator()
        {
            return m_arrObjects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> m_dicProperties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(string strProperty, object value)
        {
            m_dicProperties[strProperty] = value;
        }

        public object this[string propertyName]
        {
            get { return m_dicProperties[propertyName]; }
        }
    }
}
