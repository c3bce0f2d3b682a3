/*
 * Result codes, each with a readable Description attribute. Success is 0, so a default-initialised
 * value reads as success. The other codes count up from 1.
 */
using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public enum TbsReturnCode
{
    [Description("Success")]
    Success,
    [Description("Error when trying to sign data")]
    InvalidSignature,
    [Description("Error when checking the secret on Proof of Possession")]
    InvalidSecret,
    [Description("Error when running the attestation")]
    TpmAttestationFailed,
    [Description("Error when trying to encrypt the secret")]
    EncryptSecretFailed
}
