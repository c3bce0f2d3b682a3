namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

/// <summary>
/// NV indices from which endorsement certificates are read, one per key algorithm.
/// </summary>
public enum TbsEkIndex : uint
{
    // 2048 bit RSA w/ SHA-256
    RsaSha256Size2048 = 0x01C00002,

    // NIST P256 Curve, ECC256 w/ SHA-256
    EccSha256NistP256 = 0x01c0000a,

    // NIST P384 Curve, ECC384 w/ SHA-384
    EccSha384NistP384 = 0x01c00016,

    // NIST P521 Curve, ECC521 w/ SHA-512
    EccSha512NistP521 = 0x01c00018
}
