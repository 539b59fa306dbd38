// A stand-in for WMI (System.Management), which only Windows has: it holds this machine's
// Win32_PnPEntity instances in memory, which its caller adds to ManagementObjectSearcher.Win32_PnPEntity.
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    public class ConnectionOptions { }

    public class ManagementScope { public ManagementScope(string path, ConnectionOptions options) { } }

    public class ObjectQuery { public ObjectQuery(string query) { } }

    public class ManagementObjectSearcher : ComponentModel.Component
    {
        public static readonly List<ManagementObject> Win32_PnPEntity = new List<ManagementObject>();

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) { }

        public ManagementObjectSearcher(string query) { }

        public ManagementObjectCollection Get() => [.. Win32_PnPEntity];
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable { public void Dispose() { } }

    public record PropertyData(string Name, object Value);

    public class ManagementBaseObject : ComponentModel.Component
    {
        internal ManagementBaseObject(string name, object value) => Properties.Add(new PropertyData(name, value));

        public List<PropertyData> Properties { get; } = new List<PropertyData>();

        public object this[string name] => Properties.FirstOrDefault(p => p.Name == name)?.Value;
    }

    public class ManagementObject : ManagementBaseObject
    {
        readonly Dictionary<string, object> deviceProperties;

        public ManagementObject(string deviceId, Dictionary<string, object> deviceProperties) : base("DeviceID", deviceId)
        {
            this.deviceProperties = deviceProperties;
        }

        // GetDeviceProperties, the one method called: writes into args[1] one object for each key in
        // args[0] that the device has, its value in the property Data.
        public object InvokeMethod(string methodName, object[] args)
        {
            args[1] = ((string[])args[0]).Where(deviceProperties.ContainsKey)
                .Select(key => new ManagementBaseObject("Data", deviceProperties[key])).ToArray();
            return null;
        }
    }
}
