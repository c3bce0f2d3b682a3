/*
 * Exercises TpmService against the simulated TPM, whose state, NV index files included, lives in a
 * folder named by an environment variable. The tests read the EK certificate from NV and match an
 * attribute certificate holder to it. They also check a Certify attestation against the right and
 * the wrong keys. Last, they run MakeCredential and ActivateIdentity with the EK the credential
 * was made for and with another TPM's EK.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities;
using Org.BouncyCastle.X509;
using Tpm2Lib;
using Xunit;

namespace IXVEVO.PlatformCertificate.Collector.Tests;

/// <summary>
/// TpmService on the simulated TPM. Each test points IXVEVO_TPM_STATE at its own temp folder;
/// the tests of this class run one after another, so the variable is not shared between them.
/// </summary>
public class TpmServiceTests : IDisposable
{
    /// <summary>
    /// Every folder handed out by NewTpm; Dispose deletes each one recursively after the test.
    /// </summary>
    private readonly List<string> _folders = new();

    public void Dispose() => _folders.ForEach(f => Directory.Delete(f, true));

    /// <summary>A TpmService that connects, on first use, to a new simulated TPM.</summary>
    private TpmService NewTpm(out string folder)
    {
        folder = Directory.CreateTempSubdirectory("tpm-").FullName;
        _folders.Add(folder);
        // The variable must be set before the service is first used, because it connects then; a
        // later NewTpm repoints it, so any earlier service must already have connected.
        Environment.SetEnvironmentVariable(TbsDevice.StateFolderVariable, folder);
        return new TpmService();
    }

    [Fact]
    public void LoadEndorsementCertificateFromNvIndex_ReadsTheCertificateFromItsNvIndex()
    {
        using var tpm = NewTpm(out var folder);
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var request = new CertificateRequest("CN=Simulated EK, O=IXVEVO Test, OU=Endorsement Key Certificate", key, HashAlgorithmName.SHA256);
        var der = request.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddYears(1)).RawData;
        // The NV index is larger than the certificate, as on real TPMs; the reads go in 256-byte chunks.
        File.WriteAllBytes(Path.Combine(folder, "nv-01C00002.bin"), der.Concat(new byte[300]).ToArray());

        // The index holds 300 extra zero bytes, yet the result must equal the DER bytes alone.
        Assert.Equal(der, tpm.LoadEndorsementCertificateFromNvIndex());

        File.Delete(Path.Combine(folder, "nv-01C00002.bin"));
        // With the index file gone, the read fails as the collector's TpmException carrying
        // TpmOperationError, not as a Tpm2Lib exception.
        var ex = Assert.Throws<Validation.Collector.Exceptions.TpmException>(() => tpm.LoadEndorsementCertificateFromNvIndex());
        Assert.Equal((int)Validation.Commons.Exceptions.ErrorCodes.TpmOperationError, ex.ErrorCode);
    }

    [Fact]
    public void IsCertificateHolderFromDevice_MatchesTheIssuerAndSerialOfTheEkCertificate()
    {
        using var tpm = NewTpm(out var folder);
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        var der = new CertificateRequest("CN=Test TPM CA, O=IXVEVO Test, C=US", key, HashAlgorithmName.SHA256)
            .CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddYears(1)).RawData;
        File.WriteAllBytes(Path.Combine(folder, "nv-01C00002.bin"), der);

        var holder = new AttributeCertificateHolder(new X509CertificateParser().ReadCertificate(der));
        // A holder built from the same DER certificate matches what the service reads from the
        // TPM.
        Assert.True(new EndorsementCertificateService(tpm).IsCertificateHolderFromDevice(holder));
    }

    [Fact]
    public void Certify_AttestationOfTheAkVerifiesOnlyAgainstItsPublicKey()
    {
        using var tpm = NewTpm(out _);
        var ak = tpm.CreateTpmPrimaryKeyWithUnique(Encoding.UTF8.GetBytes(TbsConstants.UniqueValueAk), TbsKeyType.AK);
        var devId = tpm.CreateTpmPrimaryKeyWithUnique(Encoding.UTF8.GetBytes(TbsConstants.UniqueValueDevId), TbsKeyType.DevID);
        // The AK's name is what Certify attests and what each verification below compares against.
        var name = ak.PublicKey.GetName();

        var (signature, attestBytes) = tpm.Certify(name, ak.PrivateKey, ak.PrivateKey);
        var attest = new Marshaller(attestBytes).Get<Attest>();
        // The two signature parts go to SignatureEcdsa second part first, and all three checks
        // below use this one signature.
        var ecdsa = new SignatureEcdsa(tpm.TpmAlgId, signature.SecondSignaturePart, signature.FirstSignaturePart);

        Assert.True(TpmUtil.VerifyAttestation(attest, name, ecdsa, ak.PublicKey, tpm.TpmAlgId));
        // The same attestation must fail with the DevID public key, and also with the DevID name
        // in place of the AK's.
        Assert.False(TpmUtil.VerifyAttestation(attest, name, ecdsa, devId.PublicKey, tpm.TpmAlgId));
        Assert.False(TpmUtil.VerifyAttestation(attest, devId.PublicKey.GetName(), ecdsa, ak.PublicKey, tpm.TpmAlgId));

        // The AK template keeps its signing scheme in the owner hierarchy too.
        var ownerAk = TpmUtil.CreateTpmKeyTemplate(TbsKeyType.AK, Array.Empty<byte>(), tpm.TpmAlgId, TpmRh.Owner, (ushort)EccCurve.NistP256);
        Assert.IsType<SchemeEcdsa>(((EccParms)ownerAk.parameters).scheme);
    }

    [Fact]
    public void ActivateIdentity_RecoversTheCredentialOnlyWithTheEkItWasMadeFor()
    {
        using var tpm = NewTpm(out _);
        // The EK is fetched while the variable still names this TPM's folder; the next NewTpm
        // repoints the variable.
        var ek = tpm.GetEndorsementKey();
        var ak = tpm.CreateTpmPrimaryKeyWithUnique(Encoding.UTF8.GetBytes(TbsConstants.UniqueValueAk), TbsKeyType.AK);
        using var otherTpm = NewTpm(out _);
        var otherEk = otherTpm.GetEndorsementKey();
        var secret = RandomNumberGenerator.GetBytes(32);

        var (credentialBlob, encSecret) = TpmUtil.MakeCredential(ak.PublicKey, ek.PublicKey, secret);
        Assert.Equal(secret, tpm.ActivateIdentity(ak.PrivateKey, ek.PrivateKey, ek.PublicKey, credentialBlob, encSecret));

        var (otherBlob, otherSecret) = TpmUtil.MakeCredential(ak.PublicKey, otherEk.PublicKey, secret);
        // A credential made for the other TPM's EK makes ActivateIdentity throw Tpm2Lib's
        // TpmException.
        Assert.Throws<Tpm2Lib.TpmException>(() => tpm.ActivateIdentity(ak.PrivateKey, ek.PrivateKey, ek.PublicKey, otherBlob, otherSecret));
    }
}
