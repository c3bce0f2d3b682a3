/*
 * Context creation flags; each value is a distinct bit, so they combine by OR.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public enum TbsCreationContext : uint
{
    RequestRaw = 0x1,
    IncludeTpm12 = 0x2,
    IncludeTpm20 = 0x4
}
