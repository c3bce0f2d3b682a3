/*
 * Defines the exception for certificate operations. If no code is given, it defaults to
 * FailedEpscCertificatesOperation, and a null message becomes empty.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    public sealed class EpscCertificatesException : PlatformCertificateException
    {
        public EpscCertificatesException(string message) : this(message ?? string.Empty, ErrorCodes.FailedEpscCertificatesOperation) { }

        public EpscCertificatesException(string message, ErrorCodes errorCode) : base((int)errorCode, message) { }

        public EpscCertificatesException(string message, ErrorCodes errorCode, Exception innerException) : base((int)errorCode, message, innerException) { }
    }
}
