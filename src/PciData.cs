/*
 * Reads the current PCIe link width and link speed of one Plug and Play device through WMI.
 * get_link_param walks every Win32_PnPEntity, matches its DeviceID, and calls GetDeviceProperties
 * once per property key, writing each value into a ref argument. The other two methods only print
 * to the console.
 */
using System;
using System.Linq;
using System.Management;

namespace WmiData
{
    public class PciData
    {
        public string name { get; set; }

        public void helloworld()
        {
            Console.WriteLine(name + "@@@12 hello");
        }

        public void echo(string str)
        {
            Console.WriteLine("echo: " + str);
        }

        public void get_link_param(string device_id, ref int link_speed, ref int link_width)
        {
            ObjectQuery query;

            ConnectionOptions options = new ConnectionOptions();
            string hostToQuery = "localhost";
            string wmiQuery = @"SELECT DeviceID  FROM Win32_PnPEntity";

            ManagementScope scope = new ManagementScope(@"\\" + hostToQuery + @"\root\cimv2", options);
            query = new ObjectQuery(wmiQuery);


            using ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query);

            searcher.Get().Dispose();

            // Both outputs start at zero, so an unmatched device ID or a missing Data value leaves
            // 0 in the caller's variables.
            link_speed = 0;
            link_width = 0;

            using var pnpSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity");
            using var entities = pnpSearcher.Get();
            foreach (var entity in entities.OfType<ManagementObject>())
            {
                // Disposes each entity at the end of its loop pass, whether or not it matches.
                using var _ = entity;
                string entityDeviceId = entity["DeviceID"] as string;
                // Equals here is ordinal and case-sensitive; if several entities match, the last
                // one's values are what the caller gets.
                if (entityDeviceId != null && entityDeviceId.Equals(device_id))
                {
                    // GetDeviceProperties takes the key array in the first slot and fills the
                    // second slot with the result array, read back from args[1].
                    object[] args = { new string[] { "DEVPKEY_PciDevice_CurrentLinkWidth" }, null };
                    entity.InvokeMethod("GetDeviceProperties", args);
                    var properties = (ManagementBaseObject[])args[1];
                    if (properties.Length != 0)
                    {
                        var data = properties[0].Properties.OfType<PropertyData>().FirstOrDefault(p => p.Name == "Data");
                        if (data != null)
                        {
                            link_width = Convert.ToInt16(data.Value);
                        }
                    }
                    // A new args array is built so the output slot starts null again for the speed
                    // query.
                    args = new object[] { new string[] { "DEVPKEY_PciDevice_CurrentLinkSpeed" }, null };
                    entity.InvokeMethod("GetDeviceProperties", args);
                    properties = (ManagementBaseObject[])args[1];
                    if (properties.Length != 0)
                    {
                        var data = properties[0].Properties.OfType<PropertyData>().FirstOrDefault(p => p.Name == "Data");
                        if (data != null)
                        {
                            link_speed = Convert.ToInt16(data.Value);
                        }
                    }
                }
            }
        }

    }
}
