using System;
using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    /// <summary>
    /// This exception is thrown when there is an error during OSS API communication.
    /// This includes issues with:
    /// - API request failures
    /// - Response parsing errors
    /// - HTTP communication failures
    /// - Missing or invalid API responses
    /// - Timeout errors
    /// - Certificate package not found in API response
    /// 
    /// The exception provides context about the API operation, device parameters,
    /// and underlying cause of the error for proper error handling and logging.
    /// </summary>
    [Serializable]
    public class OssApiException : PlatformCertificateException
    {
        /// <summary>
        /// Initializes a new instance of the OssApiException class with default error code and message.
        /// </summary>
        public OssApiException()
            : base((int)ErrorCodes.OssApiRequestFailed,
                ErrorCatalog.GetMessage(ErrorCodes.OssApiRequestFailed))
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssApiException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public OssApiException(string message)
            : base((int)ErrorCodes.OssApiRequestFailed, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssApiException class with a specified error code and message.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The message that describes the error.</param>
        public OssApiException(int errorCode, string message)
            : base(errorCode, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssApiException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public OssApiException(string message, Exception innerException)
            : base((int)ErrorCodes.OssApiRequestFailed, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssApiException class with a specified error code,
        /// message, and inner exception.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public OssApiException(int errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssApiException class for serialization.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data.</param>
        /// <param name="context">The StreamingContext that contains contextual information.</param>
        protected OssApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Creates an OssApiException for general API operation failures.
        /// </summary>
        /// <param name="reason">The reason for the API failure.</param>
        /// <returns>A new OssApiException instance.</returns>
        public static OssApiException ApiError(string reason)
        {
            // The message is the ErrorInstance text built from the catalog code, not just the
            // reason. ErrorCode stays OssApiRequestFailed.
            return new OssApiException(CreateErrorInstanceMessage(
                ErrorCodes.OssApiRequestFailed,
                $"OSS API operation failed - Reason: {reason}"));
        }

        /// <summary>
        /// Creates an OssApiException for API operation failures with an inner exception.
        /// </summary>
        /// <param name="reason">The reason for the API failure.</param>
        /// <param name="innerException">The original exception that caused the API failure.</param>
        /// <returns>A new OssApiException instance.</returns>
        public static OssApiException ApiError(string reason, Exception innerException)
        {
            return new OssApiException(
                CreateErrorInstanceMessage(
                    ErrorCodes.OssApiRequestFailed,
                    $"OSS API operation failed - Reason: {reason}"), innerException);
        }

        /// <summary>
        /// Creates an OssApiException for empty API responses.
        /// </summary>
        /// <param name="apiUrl">The API URL that returned an empty response.</param>
        /// <returns>A new OssApiException instance.</returns>
        public static OssApiException EmptyResponse(string apiUrl)
        {
            // This produces the same error code as ApiError. The reason text is the only thing
            // that identifies an empty response.
            return ApiError($"Empty response received from OSS API endpoint: {apiUrl}");
        }

        /// <summary>
        /// Creates an OssApiException for certificate package not found in API response.
        /// </summary>
        /// <param name="serialNumber">The device serial number.</param>
        /// <param name="productNumber">The device product number.</param>
        /// <returns>A new OssApiException instance.</returns>
        public static OssApiException CertificatePackageNotFound(string serialNumber,
            string productNumber)
        {
            // Serial and product numbers are placed in the message verbatim and end up in logs.
            return ApiError(
                $"Certificate package not found in OSS API response for device - SerialNumber: {serialNumber}, ProductNumber: {productNumber}");
        }

        /// <summary>
        /// Creates an OssApiException for unexpected errors during API operations.
        /// </summary>
        /// <param name="apiUrl">The API URL where the error occurred.</param>
        /// <param name="innerException">The unexpected exception that occurred.</param>
        /// <returns>A new OssApiException instance.</returns>
        public static OssApiException UnexpectedError(string apiUrl, Exception innerException)
        {
            // The inner exception is kept for its stack trace, while the message only names the
            // endpoint.
            return ApiError($"Unexpected error occurred while calling OSS API endpoint: {apiUrl}",
                innerException);
        }
    }
}
