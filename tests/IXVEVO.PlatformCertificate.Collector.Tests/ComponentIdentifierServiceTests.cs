/*
 * Feeds ComponentIdentifierService one hand-built Win32Data and checks the identifier it builds
 * for each component class. The input mixes padded strings, a raw SMBIOS processor table, PnP
 * device ids and entries that must be dropped. The assertions therefore show the trimming, parsing
 * and filtering rules in one pass.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using Xunit;

namespace IXVEVO.PlatformCertificate.Collector.Tests;

public class ComponentIdentifierServiceTests
{
    [Fact]
    public void CreateAllComponentIdentifiers_BuildsEachComponentFromTheWin32Data()
    {
        // In the results the spaces are trimmed around the baseboard serial, the MBN device id,
        // the RAM part number and the SMBIOS processor manufacturer, and a board version of a
        // single space becomes an empty revision.
        var win32Data = new Win32Data
        {
            Win32BaseBoard = new Win32BaseBoard { Manufacturer = "HP", Product = "8A78", SerialNumber = " PKBOARD1 ", Version = " ", Replaceable = true },
            Win32Bios = new Win32Bios { Manufacturer = "HP", SmBiosBiosVersion = "T37 Ver. 01.02.03" },
            Win32SystemEnclosure = new Win32SystemEnclosure { Manufacturer = "HP", SerialNumber = "5CG1234XYZ", ChassisTypes = new ushort[] { 10 } },
            MicrosoftSmBiosRawTables = new MicrosoftSmBiosRawTables { SmBiosData = SmBiosTables.Processor(6).Concat(SmBiosTables.EndOfTable).ToArray() },
            Win32VideoControllers = new[]
            {
                new Win32VideoController { PnpDeviceId = @"PCI\VEN_8086&DEV_9A49&SUBSYS_880D103C&REV_01\3&11583659&0&10" },
                new Win32VideoController { PnpDeviceId = @"PCI\VEN_5853&DEV_0001&SUBSYS_00015853&REV_01\3&267A616A&0&10" }
            },
            MicrosoftNetworkAdapters = new[]
            {
                new MicrosoftNetworkAdapter { Name = "Ethernet", PnpDeviceId = @"PCI\VEN_8086&DEV_15FB&SUBSYS_880D103C&REV_20\3&1", PermanentAddress = "00:1A:2B:3C:4D:5E" },
                new MicrosoftNetworkAdapter { Name = "Cellular", InterfaceType = 243, PnpDeviceId = @"PCI\VEN_14C3&DEV_4D75&REV_00\4&2", PermanentAddress = "AA:BB:CC:DD:EE:FF" }
            },
            MbnDeviceId = " 357123456789012 ",
            Win32PhysicalMemories = new[] { new Win32PhysicalMemory { Manufacturer = "Samsung", PartNumber = "M471A1K43DB1-CWE ", SerialNumber = "12345678" } },
            MicrosoftDisks = new[]
            {
                new MicrosoftDisk { Model = "KXG60ZNV512G", SerialNumber = "8CE3_8E10", BusType = 17 },
                new MicrosoftDisk { Model = "USB Stick", SerialNumber = "USB1", BusType = 7 }
            }
        };

        var all = new ComponentIdentifierService().CreateAllComponentIdentifiers(win32Data);

        var board = all.BaseboardComponentIdentifier;
        Assert.Equal(("00030003", "HP", "8A78", "PKBOARD1", "", true),
            (board.ComponentClass.ComponentClassValue, board.ComponentManufacturer, board.ComponentModel, board.ComponentSerial, board.ComponentRevision, board.FieldReplaceable));
        // The BIOS is given no model, and the placeholder Not Specified comes out; the BIOS
        // version string becomes the revision.
        Assert.Equal(("Not Specified", "T37 Ver. 01.02.03"), (all.BiosComponentIdentifier.ComponentModel, all.BiosComponentIdentifier.ComponentRevision));
        // The chassis model is the first chassis type written in decimal, 10 here.
        Assert.Equal(("10", "5CG1234XYZ"), (all.ChassisComponentIdentifier.ComponentModel, all.ChassisComponentIdentifier.ComponentSerial));

        var cpu = all.CpuComponentIdentifier;
        // These values come from the SMBIOS type 4 structure: family byte 0xC6 gives the model
        // 198, the manufacturer string loses its padding, the version string becomes the revision
        // and the serial is the fifth string; upgrade byte 6 comes out as not field-replaceable.
        Assert.Equal(("Intel(R) Corporation", "198", "CPU-SERIAL-1", "11th Gen Intel(R) Core(TM) i7-1185G7", false),
            (cpu.ComponentManufacturer, cpu.ComponentModel, cpu.ComponentSerial, cpu.ComponentRevision, cpu.FieldReplaceable));

        // The XenSource adapter (vendor 5853) is left out.
        var gfx = Assert.Single(all.GfxComponentIdentifiers);
        // Vendor, device and revision are cut from the VEN_, DEV_ and REV_ parts of the PnP device
        // id.
        Assert.Equal(("8086", "9A49", "01"), (gfx.ComponentManufacturer, gfx.ComponentModel, gfx.ComponentRevision));

        var nics = all.NicComponentIdentifiers.ToList();
        // The wired adapter's serial and its single address are both its permanent address with
        // the colons removed.
        Assert.Equal(("00090002", "8086", "15FB", "20", "001A2B3C4D5E"),
            (nics[0].ComponentClass.ComponentClassValue, nics[0].ComponentManufacturer, nics[0].ComponentModel, nics[0].ComponentRevision, nics[0].ComponentSerial));
        Assert.Equal("001A2B3C4D5E", Assert.Single(nics[0].ComponentAddresses).AddressValue);
        // The adapter with InterfaceType 243 gets class 00090009 and takes its serial from the
        // trimmed MbnDeviceId; its permanent address appears nowhere.
        Assert.Equal(("00090009", "357123456789012"), (nics[1].ComponentClass.ComponentClassValue, nics[1].ComponentSerial));
        Assert.Empty(nics[1].ComponentAddresses);

        Assert.Equal("M471A1K43DB1-CWE", Assert.Single(all.RamComponentIdentifiers).ComponentModel);
        // Only one disk is kept; the one with BusType 7 is left out.
        Assert.Equal("KXG60ZNV512G", Assert.Single(all.StorageComponentIdentifiers).ComponentModel);
    }
}
