/*
 * Drives TPM operations: reading the endorsement certificate, getting the endorsement key,
 * creating primary keys seeded with a unique value, certifying, and activating credentials.
 * TpmAlgId is settable state that these calls share. Dispose is redeclared with new on top of
 * IDisposable.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models;
using Tpm2Lib;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;

public interface ITpmService : IDisposable
{
    TpmAlgId TpmAlgId { get; set; }

    byte[] LoadEndorsementCertificateFromNvIndex();

    TbsKey GetEndorsementKey();

    TbsKey CreateTpmPrimaryKeyWithUnique(byte[] unique, TbsKeyType keyType);

    (TbsSignature Signature, byte[] Digest) Certify(byte[] data, TpmHandle objectHandle, TpmHandle signHandle);

    byte[] ActivateIdentity(TpmHandle akHandle, TpmHandle ekHandle, TpmPublic ekPub, byte[] credentialBlobBytes,
        byte[] encSecret);

    void FlushSessions();

    new void Dispose();
}
