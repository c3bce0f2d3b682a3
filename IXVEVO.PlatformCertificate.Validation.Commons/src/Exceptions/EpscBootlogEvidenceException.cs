/*
 * Defines the exception for bootlog evidence operations. If no code is given, it defaults to
 * FailedEpscBootlogEvidenceOperation, and a null message becomes empty.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    public sealed class EpscBootlogEvidenceException : PlatformCertificateException
    {
        public EpscBootlogEvidenceException(string message) : this(message ?? string.Empty, ErrorCodes.FailedEpscBootlogEvidenceOperation) { }

        public EpscBootlogEvidenceException(string message, ErrorCodes errorCode) : base((int)errorCode, message) { }

        public EpscBootlogEvidenceException(string message, ErrorCodes errorCode, Exception innerException) : base((int)errorCode, message, innerException) { }
    }
}
