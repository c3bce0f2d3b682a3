using System;
using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    /// <summary>
    /// This exception is thrown when there is an error during TPM credential validation.
    /// This includes issues with:
    /// - CAB file operations
    /// - CSV file processing
    /// - TPM operations
    /// - Device identification failures
    ///
    /// The exception provides context about the operation that failed and the underlying cause
    /// of the error for proper error handling and logging.
    /// </summary>
    [Serializable]
    public class TpmCredentialValidationException : Exception
    {
        /// <summary>
        /// Gets the error code associated with this exception.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// Initializes a new instance of the TpmCredentialValidationException class with default error code and message.
        /// </summary>
        public TpmCredentialValidationException()
            : this((int)ErrorCodes.TpmOperationError,
                ErrorCatalog.GetMessage(ErrorCodes.TpmOperationError))
        {
        }

        /// <summary>
        /// Initializes a new instance of the TpmCredentialValidationException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public TpmCredentialValidationException(string message)
            : this((int)ErrorCodes.TpmOperationError, message ?? string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TpmCredentialValidationException class with a specified error code and message.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The message that describes the error.</param>
        public TpmCredentialValidationException(int errorCode, string message)
            : base(message)
        {
            // This type derives from Exception, not PlatformCertificateException, so handlers for
            // the latter do not catch it.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the TpmCredentialValidationException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public TpmCredentialValidationException(string message, Exception innerException)
            : this((int)ErrorCodes.TpmOperationError, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the TpmCredentialValidationException class with a specified error code, message,
        /// and inner exception.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public TpmCredentialValidationException(int errorCode, string message,
            Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the TpmCredentialValidationException class for serialization.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data.</param>
        /// <param name="context">The StreamingContext that contains contextual information.</param>
        protected TpmCredentialValidationException(SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
            // Uses the same key as GetObjectData, so both sides must change together.
            ErrorCode = info.GetInt32("ErrorCode");
        }

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The SerializationInfo to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Stores ErrorCode so it survives a serialize and deserialize round trip.
            info.AddValue("ErrorCode", ErrorCode);
        }

        /// <summary>
        /// Creates a TpmCredentialValidationException for CAB file signature validation errors.
        /// </summary>
        /// <param name="reason">The reason for the signature validation failure.</param>
        /// <returns>A new TpmCredentialValidationException instance.</returns>
        public static TpmCredentialValidationException CabSignatureError(string reason)
        {
            // The message carries the CabFileProcessingError code, while the exception's ErrorCode
            // is FailedSignatureVerification. The two codes differ by construction.
            var errorInstance = new ErrorInstance(
                ErrorCatalog.GetCode(ErrorCodes.CabFileProcessingError),
                $"Failed to validate CAB file signature. Reason: {reason}"
            );
            return new TpmCredentialValidationException((int)ErrorCodes.FailedSignatureVerification,
                errorInstance.ToString());
        }

        /// <summary>
        /// Creates a TpmCredentialValidationException for CAB file signature validation errors with an inner exception.
        /// </summary>
        /// <param name="reason">The reason for the signature validation failure.</param>
        /// <param name="innerException">The exception that caused this error.</param>
        /// <returns>A new TpmCredentialValidationException instance.</returns>
        public static TpmCredentialValidationException CabSignatureError(string reason,
            Exception innerException)
        {
            var errorInstance = new ErrorInstance(
                ErrorCatalog.GetCode(ErrorCodes.CabFileProcessingError),
                $"Failed to validate CAB file signature. Reason: {reason}"
            );
            // Same pairing of codes as the overload above, plus the inner exception.
            return new TpmCredentialValidationException((int)ErrorCodes.FailedSignatureVerification,
                errorInstance.ToString(), innerException);
        }
    }
}
