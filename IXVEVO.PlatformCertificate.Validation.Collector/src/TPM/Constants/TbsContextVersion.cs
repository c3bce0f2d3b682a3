/*
 * Context version tag for TbsContextParams, numbered from 1.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public enum TbsContextVersion : uint
{
    One = 0x1,
    Two = 0x2
}
