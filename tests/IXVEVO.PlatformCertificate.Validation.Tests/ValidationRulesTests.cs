/*
 * Exercises the validation rules that sit below the top-level jobs: EpSC certificate-chain and
 * evidence checks against sample files in a data folder beside the test assembly, the pairing of
 * system and certificate components, the TPM credential chain walk over a generated vendor root,
 * and command-line parsing. Services are built directly. Small nested classes return fixed data in
 * place of WMI, cabinet and TPM access. The tests share no state.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Constants;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Xunit;

namespace IXVEVO.PlatformCertificate.Validation.Tests;

/// <summary>
/// The rules under the jobs: the EpSC chain, the component comparison and the command line.
/// </summary>
public class ValidationRulesTests
{
    [Fact]
    public void AForeignAttestationCertificateFailsTheChainAndTheEvidence()
    {
        var data = Path.Combine(AppContext.BaseDirectory, "data");
        // The first parsed certificate serves as the Device ID certificate and the second as the
        // attestation certificate; the evidence binary is parsed and then converted into the model
        // the validators read.
        var certs = new EpscCertificateParserService().ParseCertificatesFromFile(Path.Combine(data, "epsc-certs.pem"));
        var evidence = Epsc.Utilities.EpscCommonUtility.FromParsedEvidence(new EpscBootlogEvidenceParserService().GetEvidenceFromFile(Path.Combine(data, "epsc-evidence.bin")));
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP384);
        // The foreign certificate copies the real attestation certificate's subject name but uses
        // a fresh P-384 key and signs itself. Its name still matches, but its signature and digest
        // do not, and its one-day validity on either side keeps expiry out of the result.
        var foreign = new CertificateRequest(certs[1].SubjectName, key, HashAlgorithmName.SHA384).CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));

        var report = new EpscCertificateChainValidationService().DoCertificateChainValidation(new EpscBootlogEvidenceValidationDataInputs
        {
            EvidenceObject = evidence,
            CertsObject = [new() { Name = "IXVEVO EpSC Device ID Certificate", Certificate = certs[0] }, new() { Name = "IXVEVO EpSC Attestation Certificate", Certificate = foreign }],
        }, null);

        // The failures are sorted because only their set matters. The Device ID digest still
        // matches because the first certificate is passed unchanged.
        Assert.Equal(new[] { "AttestationCertDigestMatchesEvidence", "EpscAttestationCertIssuedByDeviceIdCert", "EpscAttestationCertSignatureValid", "EpscCertChainTests", "EvidenceSignatureValid" },
            report.FailedTests.Order());
        Assert.Equal(true, report.DeviceIdCertDigestMatchesEvidence);
    }

    /// <summary>
    /// Returns the value given at construction on every GetData call.
    /// </summary>
    private sealed class Fixed<T>(T data) : IWmiService<T>
    {
        public T GetData() => data;
    }

    [Fact]
    public void EvidenceFromTheBiosOverAnotherNonceFailsTheNonceCheck()
    {
        var raw = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "epsc-evidence.bin"));
        // Thirty-two bytes of 0xAA, which the test expects to differ from the nonce the sample
        // evidence was produced over.
        var nonce = Enumerable.Repeat((byte)0xAA, 32).ToArray();
        // The sample evidence is served as if read from the BIOS, together with a single setting
        // that carries only the Device ID certificate name.
        var parsed = new EpscBootlogEvidenceParserService(new Fixed<HpEpscBootlogEvidence>(new() { EvidenceData = raw }),
            biosSettingService: new Fixed<ICollection<HpBiosSetting>>([new() { Name = "IXVEVO EpSC Device ID Certificate" }])).GetEvidenceFromBios(nonce);

        var report = new EpscBootlogEvidenceValidatorService().ValidateEpscBootlogEvidence(
            new EpscBootlogEvidenceValidationDataInputs { EvidenceObject = Epsc.Utilities.EpscCommonUtility.FromParsedEvidence(parsed), Nonce = nonce }, null);

        Assert.Equal(false, report.ReferenceNonceInEvidence);
        Assert.Contains("ReferenceNonceInEvidence", report.FailedTests);
    }

    [Fact]
    public void ListedComponentsArePairedBySerialAndUnmatchedOnesAreNamed()
    {
        var registry = new ComponentClassRegistry(ComponentClassRegistry.Enumerated.TCGreg);
        // Every disk shares one component class and maker; only the model and serial vary, so
        // pairing is driven by serial.
        ComponentIdentifier Disk(string model, string serial) => new(new ComponentClass(registry, "00070002"), "Maker", model, serial, "1");
        var inCertificate = new AllComponentIdentifiers { StorageComponentIdentifiers = [Disk("A", "S1"), Disk("B", "S2")] };
        var onSystem = new AllComponentIdentifiers { StorageComponentIdentifiers = [Disk("B", "S2"), Disk("C", "S3")] };

        // S2 pairs across both sides, S1 exists only in the certificate and S3 only on the system,
        // giving three results in that asserted order.
        var storage = new ComponentIdentifierValidatorService().ValidateAllComponents(onSystem, inCertificate).StorageComponentValidationResults.ToList();

        Assert.Equal(3, storage.Count);
        Assert.Equal(ErrorReasons.ComponentOnlyOnCertificate, storage[0].FieldValidationResults.First().ReasonMessage);
        Assert.False(storage[1].HasCriticalMismatches);
        Assert.Equal(ErrorReasons.ComponentOnlyOnSystem, storage[2].FieldValidationResults.First().ReasonMessage);
    }

    /// <summary>
    /// One object answers both the cabinet and the endorsement-certificate lookups. It ignores the
    /// cabinet path and reports no attribute-certificate holder as coming from the device.
    /// </summary>
    private sealed class VendorCab(CabFileCertificates certificates, byte[] endorsementCertificate) : ICabFileService, IEndorsementCertificateService
    {
        public CabFileCertificates Load(string cabFileLocation) => certificates;
        public byte[] LoadEndorsementCertificateFromTpm() => endorsementCertificate;
        public bool IsCertificateHolderFromDevice(Org.BouncyCastle.X509.AttributeCertificateHolder certificateHolder) => false;
    }

    [Fact]
    public async Task ASelfSignedVendorRootThatNamesItsOwnKeyEndsTheWalkUpTheCabinetsRoots()
    {
        using var rootKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var rootRequest = new CertificateRequest("CN=Vendor Root CA, O=IXVEVO Test", rootKey, HashAlgorithmName.SHA256);
        var rootKeyId = new X509SubjectKeyIdentifierExtension(rootRequest.PublicKey, false);
        // Marks the root as a critical CA extension with a path length of zero.
        rootRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        rootRequest.CertificateExtensions.Add(rootKeyId);
        // The authority key identifier equals the root's own subject key identifier, so the root
        // names itself as its issuer; the test checks that the walk stops here.
        rootRequest.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(rootKeyId));
        using var root = rootRequest.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
        using var ekKey = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var ekRequest = new CertificateRequest("CN=Simulated EK", ekKey, HashAlgorithmName.SHA256);
        // Pointing the EK's authority key identifier at the root lets the validator find its
        // issuer among the cabinet's root certificates.
        ekRequest.CertificateExtensions.Add(X509AuthorityKeyIdentifierExtension.CreateFromSubjectKeyIdentifier(rootKeyId));
        using var ek = ekRequest.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1), [1]);
        var cab = new VendorCab(new CabFileCertificates { RootCertificates = [root] }, ek.RawData);

        // The walk runs on a worker with a 30-second limit, so a walk that keeps revisiting the
        // self-named root fails with a timeout instead of hanging the run.
        var result = await Task.Run(() => new CertificateValidatorService(endorsementCertificateService: cab, cabFileService: cab).ValidateTpmCredentials("vendor.cab"))
            .WaitAsync(TimeSpan.FromSeconds(30));

        Assert.False(result.HasCriticalMismatches);
        // No intermediate results are expected because the EK is issued directly by the root.
        Assert.Null(result.IcaValidationResults);
    }

    [Fact]
    public void CommandLineOptionsAreReadAndUnknownOnesRejected()
    {
        var service = new CommandLineService();

        // Both the double-dash and single-dash forms are accepted; the chain option collects the
        // two file names that follow it, and the nonce is read as hex.
        var data = service.GetCommandLineData(["--ValidateTpmCredentials", "-TpmCertificateChain", "ica.cer", "root.cer", "-nonce", "00ff"]);

        Assert.True(data.IsValidateTpmCredentialsPresent);
        Assert.Equal(new[] { "ica.cer", "root.cer" }, data.TpmCertificateChain);
        Assert.Equal(new byte[] { 0x00, 0xFF }, data.EpscNonce);
        // An option given without its required value is rejected, as is an option name the parser
        // does not know.
        Assert.Throws<ArgumentException>(() => service.GetCommandLineData(["-InFile"]));
        Assert.Throws<ArgumentException>(() => service.GetCommandLineData(["-Unknown"]));
    }
}
