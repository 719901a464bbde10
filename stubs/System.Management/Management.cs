/*
 * Stand-in for System.Management (WMI) under Mono, which does not implement it. Only the
 * members the program calls: ManagementObjectSearcher over "SELECT ... FROM <class>",
 * ManagementClass.GetInstances and ManagementObject[name], for the four classes the program
 * queries, read from /proc and /sys.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                // A property name with no entry gives null in this stub, while System.Management
                // throws a ManagementException for a property it does not find.
                return properties.TryGetValue(propertyName, out value) ? value : null;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public int Count
        {
            get { return objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        private readonly string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(Instances(className));
        }

        internal static List<ManagementObject> Instances(string className)
        {
            var list = new List<ManagementObject>();
            var meminfo = ReadKeyValues("/proc/meminfo", ':');
            switch (className.ToLowerInvariant())
            {
                case "win32_processor":
                    foreach (string name in ReadKeyValuesAll("/proc/cpuinfo", ':', "model name").Distinct())
                    {
                        list.Add(new ManagementObject(new Dictionary<string, object> { { "Name", name } }));
                    }
                    break;
                case "win32_operatingsystem":
                    var release = ReadKeyValues("/etc/os-release", '=');
                    string caption;
                    release.TryGetValue("PRETTY_NAME", out caption);
                    list.Add(new ManagementObject(new Dictionary<string, object> {
                        { "Caption", (caption ?? "Linux").Trim('"') },
                        { "FreePhysicalMemory", Kilobytes(meminfo, "MemAvailable") } }));
                    break;
                case "win32_computersystem":
                    list.Add(new ManagementObject(new Dictionary<string, object> {
                        { "Manufacturer", ReadFirstLine("/sys/class/dmi/id/sys_vendor") ?? "Unknown" },
                        { "TotalPhysicalMemory", (Kilobytes(meminfo, "MemTotal") * 1024).ToString() } }));
                    break;
            }
            return list;
        }

        private static long Kilobytes(Dictionary<string, string> meminfo, string key)
        {
            string value;
            if (!meminfo.TryGetValue(key, out value))
            {
                return 0;
            }
            return long.Parse(Regex.Match(value, @"\d+").Value);
        }

        private static string ReadFirstLine(string path)
        {
            try
            {
                return File.ReadLines(path).FirstOrDefault()?.Trim();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static IEnumerable<string> ReadKeyValuesAll(string path, char separator, string key)
        {
            if (!File.Exists(path))
            {
                return Enumerable.Empty<string>();
            }
            return File.ReadAllLines(path)
                .Where(l => l.IndexOf(separator) > 0 && l.Substring(0, l.IndexOf(separator)).Trim() == key)
                .Select(l => l.Substring(l.IndexOf(separator) + 1).Trim())
                .ToList();
        }

        private static Dictionary<string, string> ReadKeyValues(string path, char separator)
        {
            var result = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int index = line.IndexOf(separator);
                    if (index > 0 && !result.ContainsKey(line.Substring(0, index).Trim()))
                    {
                        result.Add(line.Substring(0, index).Trim(), line.Substring(index + 1).Trim());
                    }
                }
            }
            return result;
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly string className;

        public ManagementObjectSearcher(string queryString)
        {
            // Only the class name after FROM is kept. The selected property list and any WHERE
            // clause are ignored here, unlike the real searcher, which applies the WHERE clause to
            // the instances it returns.
            Match match = Regex.Match(queryString, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase);
            className = match.Success ? match.Groups[1].Value : "";
        }

        public ManagementObjectCollection Get()
        {
            return new ManagementObjectCollection(ManagementClass.Instances(className));
        }
    }
}
