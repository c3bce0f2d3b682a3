/*
 * Owner authorization kinds; values jump from 0x4 to 0xC between Endorsement and Endorsement20.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public enum TbsOwnerAuthType : uint
{
    Full = 0x1,
    Admin = 0x2,
    User = 0x3,
    Endorsement = 0x4, // TPM 1.2
    Endorsement20 = 0xC, // TPM 2.0
    Storage20 = 0xD // TPM 2.0
}
