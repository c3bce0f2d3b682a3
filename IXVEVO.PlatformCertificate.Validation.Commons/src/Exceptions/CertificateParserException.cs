/*
 * Defines the exception for certificate parsing failures, carrying a numeric ErrorCode that
 * defaults to CertificateProcessingError. Unlike most exceptions in this namespace, it derives
 * from Exception directly rather than from PlatformCertificateException. Every constructor that
 * takes no code funnels into the two constructors that take one, so ErrorCode is always set.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    [Serializable]
    public class CertificateParserException : Exception
    {
        public int ErrorCode { get; }

        /// <summary>
        /// With no arguments, the message is the catalog text for CertificateProcessingError.
        /// </summary>
        public CertificateParserException()
            : this((int)ErrorCodes.CertificateProcessingError,
                  ErrorCatalog.GetMessage(ErrorCodes.CertificateProcessingError))
        {
        }

        public CertificateParserException(string message)
            : this((int)ErrorCodes.CertificateProcessingError,
                  message ?? string.Empty)
        {
        }

        public CertificateParserException(int errorCode, string message)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        public CertificateParserException(string message, Exception innerException)
           : this((int)ErrorCodes.CertificateProcessingError, message, innerException)
        {
        }

        public CertificateParserException(int errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        protected CertificateParserException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // Reads the code under the same key that GetObjectData writes, so renaming either side
            // breaks round-tripping.
            ErrorCode = info.GetInt32(nameof(ErrorCode));
        }

        public override void GetObjectData(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            // Saving the base state first keeps the message and inner exception alongside the
            // added ErrorCode entry.
            base.GetObjectData(info, context);
            info.AddValue(nameof(ErrorCode), ErrorCode);
        }
    }
}
