/*
 * Parses the XML that SwidTagGenerator.GenerateSwidTag returns and checks where each argument
 * lands. Identity attributes sit on the root, platform values in the RIM namespace sit on Meta,
 * and the file entry sits under Payload and Directory.
 */
using System.Xml.Linq;
using IXVEVO.PlatformCertificate.RIM.Swid.Creator;
using Xunit;

namespace IXVEVO.PlatformCertificate.Commons.Tests;

public class SwidTagGeneratorTests
{
    [Fact]
    public void SwidTagHoldsTheGivenValues()
    {
        XNamespace iso = "http://standards.iso.org/iso/19770/-2/2015/schema.xsd";
        XNamespace rim = "https://trustedcomputinggroup.org/wp-content/uploads/TCG_RIM_Model";
        XNamespace sha256 = "http://www.w3.org/2001/04/xmlenc#sha256";

        // No assertion checks the fourth argument, "unused".
        var tag = XDocument.Parse(SwidTagGenerator.GenerateSwidTag(
            "Model 860", "01.02.03", "IXVEVO", "unused", "0F2E4A6C-1B3D-4E5F-8A9B-0C1D2E3F4A5B", "ab12cd34", 4096)).Root!;

        Assert.Equal(iso + "SoftwareIdentity", tag.Name);
        Assert.Equal("Model 860", (string)tag.Attribute("name"));
        Assert.Equal("01.02.03", (string)tag.Attribute("version"));
        Assert.Equal("0F2E4A6C-1B3D-4E5F-8A9B-0C1D2E3F4A5B", (string)tag.Attribute("tagId"));
        var meta = tag.Element(iso + "Meta")!;
        Assert.Equal("IXVEVO", (string)meta.Attribute(rim + "platformManufacturerStr"));
        Assert.Equal("Model 860", (string)meta.Attribute(rim + "platformModel"));
        Assert.Equal("01.02.03", (string)meta.Attribute(rim + "firmwareVersion"));
        // The local file name is the manufacturer followed by Inc., a dot, the model without its
        // space, a dot and the version; the payload file below reuses this name with .rimel under
        // the rim folder.
        Assert.Equal("file:///boot/EFI/tcg/manifest/swidtag/IXVEVOInc..Model860.01.02.03.swidtag", (string)meta.Attribute(rim + "pcUriLocal"));
        var file = tag.Element(iso + "Payload")!.Element(iso + "Directory")!.Element(iso + "File")!;
        Assert.Equal("file:///boot/EFI/tcg/manifest/rim/IXVEVOInc..Model860.01.02.03.rimel", (string)file.Attribute("name"));
        Assert.Equal("ab12cd34", (string)file.Attribute(sha256 + "hash"));
        Assert.Equal("4096", (string)file.Attribute("size"));
    }
}
