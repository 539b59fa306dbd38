/*
 * Tests PciData with xUnit. AddDevice puts fake PnP devices into the static Win32_PnPEntity list
 * that the searcher returns, LinkParam calls get_link_param, and Printed captures console output.
 * Nothing clears that list, so devices from all tests build up in it; each test uses its own
 * device IDs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using WmiData;
using Xunit;

public class PciDataTests
{
    // A width of null leaves that property out.
    static void AddDevice(string deviceId, uint speed, uint? width)
    {
        var keys = new Dictionary<string, object> { ["DEVPKEY_PciDevice_CurrentLinkSpeed"] = speed };
        if (width != null) keys["DEVPKEY_PciDevice_CurrentLinkWidth"] = width.Value;
        ManagementObjectSearcher.Win32_PnPEntity.Add(new ManagementObject(deviceId, keys));
    }

    // Both outputs are set before the call, so a reset to 0 shows.
    static (int, int) LinkParam(string deviceId)
    {
        int speed = 9, width = 9;
        new PciData().get_link_param(deviceId, ref speed, ref width);
        return (speed, width);
    }

    static string Printed(Action action)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        action();
        return output.ToString();
    }

    [Fact]
    public void Helloworld_prints_name_and_hello() =>
        Assert.Equal("nic@@@12 hello" + Environment.NewLine, Printed(() => new PciData { name = "nic" }.helloworld()));

    [Fact]
    public void Echo_prints_the_text() =>
        Assert.Equal("echo: hi" + Environment.NewLine, Printed(() => new PciData().echo("hi")));

    [Fact]
    public void Get_link_param_reads_the_matching_device()
    {
        AddDevice(@"PCI\A", 1, 4);
        AddDevice(@"PCI\B", 3, 8);
        AddDevice(@"PCI\C", 5, 16);
        // With three devices in the list, the expected (3, 8) shows that B's values are picked,
        // not the first or last device's.
        Assert.Equal((3, 8), LinkParam(@"PCI\B"));
    }

    [Fact]
    public void Get_link_param_rules()
    {
        AddDevice(@"PCI\VEN_ABCD", 2, 2);
        AddDevice(@"PCI\NO_WIDTH", 4, null);
        AddDevice(@"PCI\WIDE", 1, 32768);
        Assert.Equal((0, 0), LinkParam(@"PCI\NONE"));
        // Differing from VEN_ABCD only in case is expected to give (0, 0), the same as the unknown
        // ID.
        Assert.Equal((0, 0), LinkParam(@"PCI\VEN_abcd"));
        // Speed is still read when the width key is missing, and width comes back as 0.
        Assert.Equal((4, 0), LinkParam(@"PCI\NO_WIDTH"));
        Assert.Throws<OverflowException>(() => LinkParam(@"PCI\WIDE"));
    }
}
