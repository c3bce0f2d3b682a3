namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

/// <summary>
/// Unsigned result codes; only TbsSuccess is zero.
/// </summary>
public enum TbsResult : uint
{
    TbsSuccess = 0x00000000,
    TbsEBadParameter = 0x80280002,
    TbsEInternalError = 0x80280001,
    TbsEInvalidContextParam = 0x80280007,
    TbsEInvalidOutputPointer = 0x80280003,
    TbsEServiceDisabled = 0x80280010,
    TbsEServiceNotRunning = 0x80280008,
    TbsEServiceStartPending = 0x8028000B,
    TbsETooManyTbsContexts = 0x80280009,
    TbsETpmNotFound = 0x8028000F,

    TbsEInvalidContext = 0x80280004,
    TbsEInsufficientBuffer = 0x80280005
}
