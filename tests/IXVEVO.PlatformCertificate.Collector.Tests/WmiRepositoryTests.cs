/*
 * Runs PlatformCertificateDataService.LoadFromDevice against a JSON WMI repository chosen through
 * an environment variable. One test checks the platform values, the properties and each component
 * identifier read from the shipped repository.json. The other removes one WMI class from a copy
 * and expects the load to fail with a wrapped ManagementException.
 */
using System.Management;
using System.Text.Json.Nodes;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;
using Xunit;

namespace IXVEVO.PlatformCertificate.Collector.Tests;

/// <summary>
/// The collector's device read on the WMI stand-in (stubs/WmiStandIn), answering from the
/// repository that IXVEVO_WMI_REPOSITORY names; only this class sets that variable.
/// </summary>
public class WmiRepositoryTests : IDisposable
{
    private const string RepositoryVariable = "IXVEVO_WMI_REPOSITORY";
    /// <summary>
    /// repository.json is expected next to the test assembly.
    /// </summary>
    private static readonly string Repository = Path.Combine(AppContext.BaseDirectory, "repository.json");
    /// <summary>
    /// Temp copies of the repository; Dispose deletes them.
    /// </summary>
    private readonly List<string> _files = new();

    public void Dispose() => _files.ForEach(File.Delete);

    [Fact]
    public void LoadFromDevice_ReturnsTheRepositoryPc()
    {
        // Set in each test, because the other test points it at a temp file.
        Environment.SetEnvironmentVariable(RepositoryVariable, Repository);

        var data = new PlatformCertificateDataService().LoadFromDevice();

        Assert.Equal(("IXVEVO", "IXVEVO Notebook 14 G3", "1.02", "5CG4127HXT"),
            (data.PlatformManufacturer.Utf8String, data.PlatformModel.Utf8String, data.PlatformVersion.Utf8String, data.PlatformSerial.Utf8String));
        // Properties are compared in order, with names and values exactly as read.
        Assert.Equal(new[] { ("Feature Byte", "3K3Q3X476J6S6b7B7H7M7T7W7maBapaqawbhcAdUdpdqfPhKhk.Xq"), ("UUID", "B6E1D2A4-7C3F-4E58-9A21-3F0D8C6B5E17") },
            data.PlatformProperties.Select(p => (p.PropertyName, p.PropertyValue)));

        var all = data.AllComponentIdentifiers;
        Assert.Equal(("IXVEVO", "8C5A", "PKXAK0CR4127HX", "KBC Version 09.47.00", true),
            (all.BaseboardComponentIdentifier.ComponentManufacturer, all.BaseboardComponentIdentifier.ComponentModel,
                all.BaseboardComponentIdentifier.ComponentSerial, all.BaseboardComponentIdentifier.ComponentRevision, all.BaseboardComponentIdentifier.FieldReplaceable));
        Assert.Equal("V70 Ver. 01.05.02", all.BiosComponentIdentifier.ComponentRevision);
        Assert.Equal(("10", "5CG4127HXT"), (all.ChassisComponentIdentifier.ComponentModel, all.ChassisComponentIdentifier.ComponentSerial));
        // The processor comes from the raw SMBIOS tables (type 4).
        Assert.Equal(("Intel(R) Corporation", "198", "13th Gen Intel(R) Core(TM) i7-1365U", false),
            (all.CpuComponentIdentifier.ComponentManufacturer, all.CpuComponentIdentifier.ComponentModel,
                all.CpuComponentIdentifier.ComponentRevision, all.CpuComponentIdentifier.FieldReplaceable));
        // The WQL filters leave out the remote display adapter and the Bluetooth adapter (not PCI);
        // the collector leaves out the USB disk.
        Assert.Equal("A7A1", Assert.Single(all.GfxComponentIdentifiers).ComponentModel);
        // Two NICs remain, each with its own class value and a serial of twelve hex digits.
        Assert.Equal(new[] { ("00090002", "A4BB6D12C3E4"), ("00090003", "F4B3015AC7D2") },
            all.NicComponentIdentifiers.Select(n => (n.ComponentClass.ComponentClassValue, n.ComponentSerial)));
        Assert.Equal(new[] { "4A1B2C3D", "4A1B2C41" }, all.RamComponentIdentifiers.Select(r => r.ComponentSerial));
        // The storage serial is compared as read, trailing period included.
        Assert.Equal("0025_3881_21B4_5C21.", Assert.Single(all.StorageComponentIdentifiers).ComponentSerial);
    }

    [Fact]
    public void LoadFromDevice_TableMissingFromTheRepository_FailsWithTheWmiError()
    {
        var repository = JsonNode.Parse(File.ReadAllText(Repository))!;
        // Only MSFT_Disk is removed from the Storage namespace of the parsed copy; the rest stays
        // as in repository.json.
        repository[@"root\Microsoft\Windows\Storage"]!.AsObject().Remove("MSFT_Disk");
        var file = Path.GetTempFileName();
        _files.Add(file);
        File.WriteAllText(file, repository.ToJsonString());
        Environment.SetEnvironmentVariable(RepositoryVariable, file);

        var exception = Assert.Throws<ManagementException>(() => new PlatformCertificateDataService().LoadFromDevice());

        Assert.Contains("Error while getting Win32 data", exception.Message);
        Assert.Equal(ManagementStatus.InvalidClass, Assert.IsType<ManagementException>(exception.InnerException).ErrorCode);
    }
}
