/*
 * Fixed values for TPM key work: unique strings for the two key kinds, the persistent handle range
 * as plain uints, and the endorsement hierarchy.
 */
using Tpm2Lib;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public static class TbsConstants
{
    public const string UniqueValueAk = "Attestation Key";
    public const string UniqueValueDevId = "Device ID Key";

    public const uint TpmPersistentFirstAddress = (uint)TpmHc.PersistentFirst;
    public const uint TpmPersistentLastAddress = (uint)TpmHc.PersistentLast;

    public const TpmRh Hierarchy = TpmRh.Endorsement;
}
