/*
 * Key kinds passed when creating primary keys; AK is 0 and DevID is 1.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public enum TbsKeyType : uint
{
    AK = 0,

    DevID = 1
}
