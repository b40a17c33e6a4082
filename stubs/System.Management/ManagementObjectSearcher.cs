// Stand-in for the framework's System.Management (WMI), whose ManagementObjectSearcher.Get() Mono does not
// implement. It answers a query on Win32_BaseBoard with this machine's board serial, and other queries with none.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string _query;

        public ManagementObjectSearcher(string queryString)
        {
            _query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            if (_query.IndexOf("Win32_BaseBoard", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                objects.Add(new ManagementObject("SerialNumber", BoardSerial()));
            }
            return new ManagementObjectCollection(objects);
        }

        private static string BoardSerial()
        {
            try
            {
                string serial = File.ReadAllText("/sys/class/dmi/id/board_serial").Trim();
                if (serial != "")
                {
                    return serial;
                }
            }
            catch
            {
            }
            // Where no board serial can be read, the machine id file's text is returned as
            // SerialNumber instead, which real WMI does not do; if that file is missing too, the
            // read throws.
            return File.ReadAllText("/etc/machine-id").Trim();
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        internal ManagementObject(string name, object value)
        {
            _properties[name] = value;
        }

        public object this[string propertyName] => _properties[propertyName];
    }
}
