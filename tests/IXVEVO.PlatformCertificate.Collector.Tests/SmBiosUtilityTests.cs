/*
 * Runs SmBiosUtility.CreateSmBiosTable on a blob of four structures built by SmBiosTables. It
 * checks that the blob is split by type, that each string set is collected and that each structure
 * keeps its raw bytes; null input gives an empty list.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Utilities;
using Xunit;

namespace IXVEVO.PlatformCertificate.Collector.Tests;

public class SmBiosUtilityTests
{
    [Fact]
    public void CreateSmBiosTable_SplitsStructuresAndTheirStrings()
    {
        var bios = SmBiosTables.Structure(0, 0x18, null, "HP", "T37 Ver. 01.02.03", "01/02/2024");
        var noStrings = SmBiosTables.Structure(32, 0x0B, null);
        var processor = SmBiosTables.Processor(6);
        var raw = bios.Concat(noStrings).Concat(processor).Concat(SmBiosTables.EndOfTable).ToArray();

        var tables = SmBiosUtility.CreateSmBiosTable(raw);

        Assert.Equal(new[] { SmBiosType.BiosInformation, SmBiosType.SystemBootInformation, SmBiosType.ProcessorInformation, SmBiosType.EndOfTable },
            tables.Select(t => t.Type));
        Assert.Equal(new[] { "HP", "T37 Ver. 01.02.03", "01/02/2024" }, tables[0].Strings);
        // A structure without strings ends in two NULs and yields an empty string list.
        Assert.Empty(tables[1].Strings);
        Assert.Equal(5, tables[2].Strings.Count);
        // Data runs from the type byte to the first NUL of the closing double NUL.
        Assert.Equal(bios.Length - 1, tables[0].Data.Length);
        // The built processor structure minus its last byte is exactly its Data.
        Assert.Equal(processor[..^1], tables[2].Data);
        Assert.Empty(SmBiosUtility.CreateSmBiosTable(null));
    }
}
