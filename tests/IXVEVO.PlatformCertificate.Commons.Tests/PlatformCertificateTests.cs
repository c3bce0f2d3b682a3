/*
 * Builds platform certificates with the certificate creator and reads them back with the Commons
 * and TCG models and BouncyCastle. The main test checks the holder, signature algorithm, TCG
 * credential type, TBB assertions, platform specification and the platform attributes in the
 * subject alternative name. It also compares the DER of the platform configuration with
 * identifiers built on their own with the TCG classes. Smaller tests cover the holder encoding,
 * Helper.FromHexString and the field layout of one encoded ComponentIdentifier.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using IXVEVO.PlatformCertificate.Commons.Models;
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;
using Xunit;
using CreatorComponentClass = IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.ComponentClass;
using TcgComponentClass = IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence.ComponentClass;

namespace IXVEVO.PlatformCertificate.Commons.Tests;

public class PlatformCertificateTests
{
    /// <summary>
    /// The registry used for every expected component class built on the TCG side.
    /// </summary>
    private static readonly ComponentClassRegistry TcgRegistry = new(ComponentClassRegistry.Enumerated.TCGreg);

    [Fact]
    public void BaseCertificateBuiltByTheCertificateCreatorIsReadBackWithTheGivenValues()
    {
        using var ekKey = RSA.Create(2048);
        // A self-signed EK certificate, so its issuer is its own subject; it is valid from a day
        // before to a day after the run, so it is current when the test runs.
        using var ekCert = new CertificateRequest("CN=EK Issuer", ekKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        // On the creator side replaceability is passed as the strings false and true, while the
        // expected TCG identifiers below take booleans; the NIC's empty serial is expected to come
        // out as no serial at all (null).
        var device = new DeviceComponent(
            new Platform("IXVEVO", "Model 860", "1.0", "SN0001XYZ"),
            new List<Component>
            {
                new(new CreatorComponentClass("2.23.133.18.3.1", "00030003"), "IXVEVO", "", "8A22", "PKABC123", "false", "KBC 1.0", null),
                new(new CreatorComponentClass("2.23.133.18.3.1", "00090002"), "Intel", "", "I219-LM", "", "true", "21", new List<Address> { new("00163E5A1B2C", null, null) }),
            },
            new List<Property>());
        const string uuid = "0F2E4A6C-1B3D-4E5F-8A9B-0C1D2E3F4A5B";

        // The properties argument is text with a UUID heading line and a value line, and it is
        // expected to come back as the UUID property asserted at the end.
        var certificate = new Certificate.Creator.PlatformCertificate().GenerateBaseCertificate(
            device, ekCert, "CN=Platform CA", "1A2B", $"Universally Unique Identifier (UUID)\n{uuid}\n", false, new EpscFiles(), false, Array.Empty<byte>());

        // Holder, TBB assertions and platform specification through Commons's reader.
        var general = new PlatformCertificateGeneralData(certificate);
        // The holder names the issuer of the EK certificate.
        Assert.Equal(new[] { "CN=EK Issuer" }, general.PlatformCertificateHolder.HolderIssuers);
        Assert.Equal("SHA256withRSA", general.PlatformCertificateSignature.SignatureAlgorithm);
        var attributes = general.PlatformCertificateAttributes;
        Assert.Equal("2.23.133.8.2", attributes.TcgCredentialTypeAttribute.CertificateType.Id);
        Assert.Equal(3, attributes.TbbSecurityAssertionsAttribute.RtmType);
        Assert.True(attributes.TbbSecurityAssertionsAttribute.Iso9000Certified);
        var specification = attributes.TcgPlatformSpecificationAttribute;
        Assert.Equal((1, 5, 23, "00000001"), (specification.MajorVersion, specification.MinorVersion, specification.Revision, specification.PlatformClass));

        // Platform attributes in the subject alternative name.
        var san = GeneralNames.GetInstance(X509ExtensionUtilities.FromExtensionValue(certificate.GetExtensionValue(X509Extensions.SubjectAlternativeName)));
        // The first general name is a directory name, and each RDN set holds one platform
        // attribute, taken from its first element.
        var platformValues = Asn1Sequence.GetInstance(san.GetNames()[0].Name).Cast<Asn1Set>().Select(set => set[0].ToAsn1Object()).ToList();
        Assert.Contains(new PlatformManufacturerStrAttribute("IXVEVO").ToAsn1Object(), platformValues);
        Assert.Contains(new PlatformModelAttribute("Model 860").ToAsn1Object(), platformValues);
        Assert.Contains(new PlatformVersionAttribute("1.0").ToAsn1Object(), platformValues);
        Assert.Contains(new PlatformSerialAttribute("SN0001XYZ").ToAsn1Object(), platformValues);

        // Component identifiers and properties in the platform configuration, as this library encodes them.
        var configuration = Asn1Sequence.GetInstance(certificate.GetAttributes(TcgObjectIdentifiers.TcgAtPlatformConfigurationV2.Id)[0].GetValues()[0]);
        var expected = new AllComponentIdentifiers
        {
            BaseboardComponentIdentifier = new ComponentIdentifier(new TcgComponentClass(TcgRegistry, "00030003"), "IXVEVO", "8A22", "PKABC123", "KBC 1.0", false),
            NicComponentIdentifiers = new[]
            {
                new ComponentIdentifier(new TcgComponentClass(TcgRegistry, "00090002"), "Intel", "I219-LM", null, "21", true,
                    new[] { new ComponentAddress(AddressType.CreateInstanceByComponentClassValue("00090002"), "00163E5A1B2C") }),
            },
        };
        // GetInstance with false reads the tagged element as implicit, so the bytes compared are
        // the identifiers' own sequence; any change in field order, optional fields or string
        // types shows up here.
        Assert.Equal(expected.GetDerEncoded(), Asn1Sequence.GetInstance((Asn1TaggedObject)configuration[0], false).GetDerEncoded());
        // The UUID property only needs to be among the properties, at any position.
        Assert.Contains(new Properties("UUID", uuid).ToAsn1Object(), Asn1Sequence.GetInstance((Asn1TaggedObject)configuration[1], false).Cast<Asn1Encodable>().Select(p => p.ToAsn1Object()));
    }

    [Fact]
    public void HolderIsTheIssuerAndSerialOfTheEkCertificateAsEncodedThere()
    {
        using var ekKey = RSA.Create(2048);
        using var ekCert = new CertificateRequest("CN=EK CA, O=TPM Maker, C=US", ekKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
            .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        var device = new DeviceComponent(new Platform("IXVEVO", "Model 860", "1.0", "SN0001XYZ"),
            new List<Component> { new(new CreatorComponentClass("2.23.133.18.3.1", "00030003"), "IXVEVO", "", "8A22", "PKABC123", "false", "KBC 1.0", null) },
            new List<Property>());

        var certificate = new Certificate.Creator.PlatformCertificate().GenerateBaseCertificate(
            device, ekCert, "CN=Platform CA", "1A2B", "Universally Unique Identifier (UUID)\n0F2E4A6C-1B3D-4E5F-8A9B-0C1D2E3F4A5B\n", false, new EpscFiles(), false, Array.Empty<byte>());

        // Equality requires the certificate's holder to carry the three-RDN EK issuer and the
        // serial exactly as BouncyCastle parses them from the EK DER.
        Assert.Equal(new AttributeCertificateHolder(new X509CertificateParser().ReadCertificate(ekCert.RawData)), certificate.Holder);
    }

    [Theory]
    [InlineData("0001", new byte[] { 0x00, 0x01 })]
    [InlineData("8ABC", new byte[] { 0x8A, 0xBC })]
    public void FromHexStringKeepsEveryByteAndReadsTheSignAsDerDoes(string hex, byte[] expected)
    {
        // Every hex pair becomes one byte: a leading 00 is kept and a high first bit adds no sign
        // byte, so 8ABC gives two bytes, not three.
        Assert.Equal(expected, Helper.FromHexString(hex));
    }

    [Fact]
    public void ComponentIdentifierEncodesItsValuesWhereTheProfilePutsThem()
    {
        // The identifier is encoded with GetEncoded and parsed again, so positions are read from
        // the real DER.
        var encoded = Asn1Sequence.GetInstance(new ComponentIdentifier(
            new TcgComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00090003"),
            "Intel", "AX211", "SN42", "1.2", true,
            new[] { new ComponentAddress(AddressType.CreateInstanceByComponentClassValue("00090003"), "A0B1C2D3E4F5") }).GetEncoded());

        // The class is a sequence of the registry OID and the class value as an octet string, read
        // back as hex.
        var componentClass = Asn1Sequence.GetInstance(encoded[0]);
        Assert.Equal("2.23.133.18.3.1", DerObjectIdentifier.GetInstance(componentClass[0]).Id);
        Assert.Equal("00090003", Hex.ToHexString(Asn1OctetString.GetInstance(componentClass[1]).GetOctets()));
        Assert.Equal("Intel", DerUtf8String.GetInstance(encoded[1]).GetString());
        Assert.Equal("AX211", DerUtf8String.GetInstance(encoded[2]).GetString());
        // Fields after manufacturer and model are optional and context-tagged; keying them by tag
        // number shows which were written, and tag 2 is absent for these inputs.
        var optional = encoded.Cast<Asn1Encodable>().Skip(3).Cast<Asn1TaggedObject>().ToDictionary(t => t.TagNo);
        Assert.Equal(new[] { 0, 1, 3, 4 }, optional.Keys);
        // Implicit tagging again: false reads each tagged value with no inner wrapper.
        Assert.Equal("SN42", DerUtf8String.GetInstance(optional[0], false).GetString());
        Assert.Equal("1.2", DerUtf8String.GetInstance(optional[1], false).GetString());
        Assert.True(DerBoolean.GetInstance(optional[3], false).IsTrue);
        // Tag 4 holds a sequence of addresses; each address is a sequence of the type OID, picked
        // from the class value, and the address as a UTF8 string.
        var address = Asn1Sequence.GetInstance(Asn1Sequence.GetInstance(optional[4], false)[0]);
        Assert.Equal("2.23.133.17.2", DerObjectIdentifier.GetInstance(address[0]).Id);
        Assert.Equal("A0B1C2D3E4F5", DerUtf8String.GetInstance(address[1]).GetString());
    }
}
