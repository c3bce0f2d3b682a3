/*
 * Names the unsigned status codes that TPM service calls return, so callers can compare a returned
 * value against a named constant.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

/// <summary>
/// Unsigned result codes; only TbsSuccess is zero.
/// </summary>
public enum TbsResult : uint
{
    TbsSuccess = 0x00000000,
    /// <summary>
    /// Each failure code has its high bit set and exceeds int.MaxValue, which is why the enum is
    /// based on uint.
    /// </summary>
    TbsEBadParameter = 0x80284002,
    TbsEInternalError = 0x80284001,
    TbsEInvalidContextParam = 0x80284007,
    TbsEInvalidOutputPointer = 0x80284003,
    TbsEServiceDisabled = 0x80284010,
    TbsEServiceNotRunning = 0x80284008,
    TbsEServiceStartPending = 0x8028400B,
    TbsETooManyTbsContexts = 0x80284009,
    TbsETpmNotFound = 0x8028400F,

    TbsEInvalidContext = 0x80284004,
    TbsEInsufficientBuffer = 0x80284005
}
