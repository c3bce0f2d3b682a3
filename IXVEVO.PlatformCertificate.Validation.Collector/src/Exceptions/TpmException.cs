using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Exceptions;

/// <summary>
/// A TPM operation failed; the message is an ErrorInstance JSON and ErrorCode is TpmOperationError.
/// </summary>
[Serializable]
public class TpmException : PlatformCertificateException
{
    public TpmException(string message)
        : base((int)ErrorCodes.TpmOperationError, message)
    {
    }
}
