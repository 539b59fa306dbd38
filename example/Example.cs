#:project ../src/WmiData.csproj
// Plays the host's part: gives the WMI stand-in two PCI devices, then reports each DeviceID argument.
using System.Management;
using WmiData;

// These entries must be added before any query, since Get copies the list as it stands when
// called.
ManagementObjectSearcher.Win32_PnPEntity.Add(new ManagementObject(@"PCI\VEN_10DE&DEV_2684", new Dictionary<string, object>
    { ["DEVPKEY_PciDevice_CurrentLinkSpeed"] = 4u, ["DEVPKEY_PciDevice_CurrentLinkWidth"] = 16u }));
ManagementObjectSearcher.Win32_PnPEntity.Add(new ManagementObject(@"PCI\VEN_8086&DEV_1533", new Dictionary<string, object>
    { ["DEVPKEY_PciDevice_CurrentLinkSpeed"] = 1u, ["DEVPKEY_PciDevice_CurrentLinkWidth"] = 1u }));

var pci = new PciData { name = "WmiData" };
pci.helloworld();
foreach (string deviceId in args)
{
    // Reset for every argument, so an ID whose values get_link_param leaves untouched reports 0,
    // not the previous device's numbers.
    int linkSpeed = 0, linkWidth = 0;
    pci.get_link_param(deviceId, ref linkSpeed, ref linkWidth);
    pci.echo(deviceId + " speed " + linkSpeed + " width " + linkWidth);
}
