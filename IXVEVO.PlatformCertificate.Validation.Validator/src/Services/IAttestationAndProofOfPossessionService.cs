/*
 * Contract for running TPM attestation and proof of possession, reporting either a boolean or a
 * TbsReturnCode.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

public interface IAttestationAndProofOfPossessionService
{
    bool ExecuteAttestationAndPoP();

    TbsReturnCode DoAttestationAndPoP();
}
