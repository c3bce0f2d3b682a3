/*
 * Defines the exception raised when certificates cannot be retrieved, parsed or size-checked. Each
 * instance carries a numeric code taken from ErrorCodes. The factory methods pass their text
 * through CreateErrorInstanceMessage together with the same code, so the message and the code
 * always agree.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    public sealed class CertificateDownloadException : PlatformCertificateException
    {
        /// <summary>
        /// Only the message reaches the base class here, so the code attached to this instance is
        /// whatever the base class chooses.
        /// </summary>
        public CertificateDownloadException(string message) : base(message) { }

        public CertificateDownloadException(string message, ErrorCodes errorCode) : base((int)errorCode, message) { }

        public CertificateDownloadException(string message, ErrorCodes errorCode, Exception innerException) : base((int)errorCode, message, innerException) { }

        /// <summary>
        /// This method only builds the exception; it performs no size check itself, and the limit
        /// it names is fixed text.
        /// </summary>
        public static CertificateDownloadException FileSizeExceeded(string fileName)
        {
            return new CertificateDownloadException(CreateErrorInstanceMessage(ErrorCodes.FileSizeExceededError, "File " + fileName + " exceeded the maximum size of 1MB"), ErrorCodes.FileSizeExceededError);
        }

        public static CertificateDownloadException CertificateRetrievalFailed(string exceptionMessage)
        {
            // Failures here are filed under UnknownError. The caller's reason is appended after
            // "Reason: ".
            return new CertificateDownloadException(CreateErrorInstanceMessage(ErrorCodes.UnknownError, "Retrieve the IXVEVO Endpoint Security Controller Certificates Error - Reason: " + exceptionMessage), ErrorCodes.UnknownError);
        }

        public static CertificateDownloadException CertificateParsingFailed(string exceptionMessage)
        {
            return new CertificateDownloadException(CreateErrorInstanceMessage(ErrorCodes.CertificateProcessingError, "Certificate parsing failed. The certificate data may be corrupted or in an invalid format - Reason: " + exceptionMessage), ErrorCodes.CertificateProcessingError);
        }
    }
}
