/*
 * Wraps TBS context calls in order: create a context handle from parameters, use it for owner
 * authorization queries, then close it. GetOwnerAuthorization takes its buffer size by reference.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;

public interface ITbsWrapperService
{
    TbsResult CloseTbsContextHandle(nuint context);

    TbsResult CreateTbsContextHandle(ref TbsContextParams contextParams, ref nuint context);

    TbsResult GetOwnerAuthorization(nuint context, TbsOwnerAuthType ownerAuthType,
        byte[] outBuffer, ref uint outBufferSize);
}
