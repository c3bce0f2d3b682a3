/*
 * Pairs a context version with creation flags; passed by ref to CreateTbsContextHandle.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models;

public struct TbsContextParams
{
    public TbsContextVersion Version;
    public TbsCreationContext Flags;
}
