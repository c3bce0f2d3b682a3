namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents an exception that is thrown when an error occurs during platform certificate processing.
    /// </summary>
    [Serializable]
    public class PlatformCertificateException : Exception
    {
        /// <summary>
        /// Gets the error code associated with this exception.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateException"/> class.
        /// </summary>
        public PlatformCertificateException()
            : this((int)ErrorCodes.UnknownError, ErrorCatalog.GetMessage(ErrorCodes.UnknownError))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public PlatformCertificateException(string message)
            : this((int)ErrorCodes.UnknownError, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateException"/> class with a specified error code and message.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The message that describes the error.</param>
        public PlatformCertificateException(int errorCode, string message)
            : base(message)
        {
            // ErrorCode is the integer value of the enum and is independent of any code embedded
            // in the message text.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateException"/> class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public PlatformCertificateException(string message, Exception innerException)
            : this((int)ErrorCodes.UnknownError, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateException"/> class with a specified error code, message,
        /// and inner exception.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public PlatformCertificateException(int errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCertificateException"/> class for serialization.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data.</param>
        /// <param name="context">The StreamingContext that contains contextual information.</param>
        protected PlatformCertificateException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This must read the same "ErrorCode" key that GetObjectData writes, or
            // deserialization throws.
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
            // The base data must be written first. The key name has to match the serialization
            // constructor.
            info.AddValue("ErrorCode", ErrorCode);
        }

        /// <summary>
        /// Gives the catalog code as a decimal string together with the message, formatted by
        /// ErrorInstance.ToString.
        /// </summary>
        protected static string CreateErrorInstanceMessage(ErrorCodes errorCode, string message)
        {
            // Only subclasses can call this, which keeps every factory message in one format.
            return new ErrorInstance(ErrorCatalog.GetCode(errorCode), message).ToString();
        }
    }
}
