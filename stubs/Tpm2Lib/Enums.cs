// Stand-in for Tpm2Lib's enumerations: only the members the collector (Validation.Collector) names, plus the few
// the simulated TPM marshals. Values follow the TPM 2.0 specification, Part 2.
namespace Tpm2Lib
{
    public enum TpmAlgId : ushort
    {
        Rsa = 0x0001, Aes = 0x0006, Sha256 = 0x000B, Sha384 = 0x000C, Sha512 = 0x000D, Null = 0x0010,
        Ecdsa = 0x0018, Ecdh = 0x0019, Ecc = 0x0023, Cfb = 0x0043
    }

    public enum TpmRh : uint { Owner = 0x40000001, Null = 0x40000007, Endorsement = 0x4000000B }

    public enum TpmHc : uint { PersistentFirst = 0x81000000, PersistentLast = 0x81FFFFFF }

    public enum TpmSe : byte { Hmac = 0, Policy = 1 }

    public enum TpmSt : ushort { AttestCertify = 0x8017 }

    public enum TpmCc : uint { ActivateCredential = 0x147, Certify = 0x148 }

    public enum Cap : uint { Algs = 0, Handles = 1 }

    public enum Generated : uint { Value = 0xff544347 }

    public enum EccCurve : ushort { NistP256 = 3, NistP384 = 4, NistP521 = 5 }

    [Flags]
    public enum ObjectAttr : uint
    {
        FixedTPM = 0x2, FixedParent = 0x10, SensitiveDataOrigin = 0x20, UserWithAuth = 0x40,
        AdminWithPolicy = 0x80, Restricted = 0x10000, Decrypt = 0x20000, Sign = 0x40000, SignEncrypt = 0x40000
    }

    public enum Behavior { Passthrough }

    public enum DataRepresentation { Tpm }
}
