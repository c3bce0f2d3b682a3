using System;
using System.Security.Cryptography;
using System.Text;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities;
using IXVEVO.PlatformCertificate.Validation.Commons.Extensions;
using Serilog;
using Tpm2Lib;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Attestation: the TPM certifies the attestation key (AK) with the AK itself, and the signed
/// statement must name the AK. Proof of possession: a secret is wrapped for the endorsement key
/// (EK) and the AK's name, and only this TPM can unwrap it again.
/// </summary>
public class AttestationAndProofOfPossessionService(ITpmService tpmService = null) : IAttestationAndProofOfPossessionService
{
    private readonly ITpmService _tpmService = tpmService ?? new TpmService();

    /// <inheritdoc/>
    public bool ExecuteAttestationAndPoP()
    {
        var result = DoAttestationAndPoP();
        if (result != TbsReturnCode.Success)
        {
            Log.Error("Attestation and Proof of Possession failed: {Reason}", EnumExtensions.GetDescription(result));
            return false;
        }

        Log.Verbose("Attestation and Proof of Possession succeeded");
        return true;
    }

    /// <inheritdoc/>
    public TbsReturnCode DoAttestationAndPoP()
    {
        var ek = _tpmService.GetEndorsementKey();
        var ak = _tpmService.CreateTpmPrimaryKeyWithUnique(Encoding.ASCII.GetBytes(TbsConstants.UniqueValueAk), TbsKeyType.AK);
        var akName = ak.PublicKey.GetName();

        var (signature, attest) = _tpmService.Certify(akName, ak.PrivateKey, ak.PrivateKey);
        if (attest.Length == 0 || signature.FirstSignaturePart.Length == 0)
        {
            return TbsReturnCode.TpmAttestationFailed;
        }

        // Certify hands back S first and R second.
        var ecdsaSignature = new SignatureEcdsa(_tpmService.TpmAlgId, signature.SecondSignaturePart, signature.FirstSignaturePart);
        if (!TpmUtil.VerifyAttestation(new Marshaller(attest).Get<Attest>(), akName, ecdsaSignature, ak.PublicKey, _tpmService.TpmAlgId))
        {
            return TbsReturnCode.InvalidSignature;
        }

        var secret = RandomNumberGenerator.GetBytes(32);
        byte[] credentialBlob;
        byte[] encryptedSecret;
        try
        {
            (credentialBlob, encryptedSecret) = TpmUtil.MakeCredential(ak.PublicKey, ek.PublicKey, secret);
        }
        catch (Exception ex)
        {
            Log.Warning("Unable to wrap the secret for the endorsement key: {Message}", ex.Message);
            return TbsReturnCode.EncryptSecretFailed;
        }

        var recovered = _tpmService.ActivateIdentity(ak.PrivateKey, ek.PrivateKey, ek.PublicKey, credentialBlob, encryptedSecret);
        return CryptographicOperations.FixedTimeEquals(recovered, secret) ? TbsReturnCode.Success : TbsReturnCode.InvalidSecret;
    }
}
