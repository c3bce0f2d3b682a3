using System;
using System.Runtime.Serialization;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    /// <summary>
    /// This exception is thrown when there is an error during authentication with OSS (Order Status Service).
    /// This includes issues with:
    /// - Authentication token requests
    /// - HTTP communication with OSS
    /// - Invalid client credentials
    /// - Token parsing failures
    /// - Network timeouts or connectivity issues
    /// 
    /// The exception provides context about the authentication operation and underlying cause
    /// of the error for proper error handling and logging.
    /// </summary>
    [Serializable]
    public class OssAuthenticationException : PlatformCertificateException
    {
        /// <summary>
        /// Initializes a new instance of the OssAuthenticationException class with default error code and message.
        /// </summary>
        public OssAuthenticationException()
            : base((int)ErrorCodes.OssAuthenticationFailed,
                ErrorCatalog.GetMessage(ErrorCodes.OssAuthenticationFailed))
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssAuthenticationException class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public OssAuthenticationException(string message)
            : base((int)ErrorCodes.OssAuthenticationFailed, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssAuthenticationException class with a specified error code and message.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The message that describes the error.</param>
        public OssAuthenticationException(int errorCode, string message)
            : base(errorCode, message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssAuthenticationException class with a specified error message
        /// and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public OssAuthenticationException(string message, Exception innerException)
            : base((int)ErrorCodes.OssAuthenticationFailed, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssAuthenticationException class with a specified error code,
        /// message, and inner exception.
        /// </summary>
        /// <param name="errorCode">The error code for this exception.</param>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.</param>
        public OssAuthenticationException(int errorCode, string message, Exception innerException)
            : base(errorCode, message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the OssAuthenticationException class for serialization.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data.</param>
        /// <param name="context">The StreamingContext that contains contextual information.</param>
        protected OssAuthenticationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Creates an OssAuthenticationException for general authentication failures.
        /// </summary>
        /// <param name="reason">The reason for the authentication failure.</param>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException AuthenticationFailed(string reason)
        {
            // All authentication factories go through this method, so every one of them carries
            // OssAuthenticationFailed as its code.
            return new OssAuthenticationException(CreateErrorInstanceMessage(
                ErrorCodes.OssAuthenticationFailed,
                $"OSS authentication failed - Reason: {reason}"));
        }

        /// <summary>
        /// Creates an OssAuthenticationException for authentication failures with an inner exception.
        /// </summary>
        /// <param name="reason">The reason for the authentication failure.</param>
        /// <param name="innerException">The original exception that caused the authentication failure.</param>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException AuthenticationFailed(string reason,
            Exception innerException)
        {
            return new OssAuthenticationException(
                CreateErrorInstanceMessage(
                    ErrorCodes.OssAuthenticationFailed,
                    $"OSS authentication failed - Reason: {reason}"),
                innerException);
        }

        /// <summary>
        /// Used when the token endpoint returns no body. It reuses the general authentication
        /// failure code.
        /// </summary>
        public static OssAuthenticationException EmptyTokenResponse()
        {
            return AuthenticationFailed("Failed to get token - empty response from OSS API");
        }

        /// <summary>
        /// Creates an OssAuthenticationException for token parsing failures.
        /// </summary>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException AccessTokenNotFound()
        {
            return AuthenticationFailed("Failed to get token - access_token not found in response");
        }

        /// <summary>
        /// Creates an OssAuthenticationException for empty access token responses.
        /// </summary>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException EmptyAccessToken()
        {
            return AuthenticationFailed("Failed to get token - access_token is empty");
        }

        /// <summary>
        /// Creates an OssAuthenticationException for custom URL format validation failures.
        /// </summary>
        /// <param name="customUrl">The invalid custom URL that was provided.</param>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException InvalidUrlFormat(string customUrl)
        {
            // The URL is placed in the message as given, with no quoting or escaping.
            return AuthenticationFailed(
                $"Invalid URL format: {customUrl}. Expected a valid HTTP/HTTPS URL");
        }

        /// <summary>
        /// Creates an OssAuthenticationException for HTTP communication failures with the token endpoint.
        /// </summary>
        /// <param name="tokenUrl">The token URL where the request failed.</param>
        /// <param name="innerException">The underlying HTTP exception.</param>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException HttpRequestFailed(string tokenUrl,
            Exception innerException)
        {
            // Wraps transport-level failures so that callers can still reach the original HTTP
            // exception.
            return AuthenticationFailed(
                $"HTTP request failed while requesting token from {tokenUrl}", innerException);
        }

        /// <summary>
        /// Creates an OssAuthenticationException for JSON parsing failures of token responses.
        /// </summary>
        /// <param name="tokenUrl">The token URL that returned invalid JSON.</param>
        /// <param name="innerException">The underlying parsing exception.</param>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException JsonParsingFailed(string tokenUrl,
            Exception innerException)
        {
            // The token endpoint URL is included so the log shows which endpoint returned
            // unparseable JSON.
            return AuthenticationFailed(
                $"Failed to parse JSON response from token endpoint {tokenUrl}", innerException);
        }

        /// <summary>
        /// Creates an OssAuthenticationException for unexpected errors during authentication.
        /// </summary>
        /// <param name="tokenUrl">The token URL where the error occurred.</param>
        /// <param name="innerException">The unexpected exception that occurred.</param>
        /// <returns>A new OssAuthenticationException instance.</returns>
        public static OssAuthenticationException UnexpectedError(string tokenUrl,
            Exception innerException)
        {
            // Catch-all factory for this type. The message does not include the inner exception's
            // message.
            return AuthenticationFailed(
                $"Unexpected error during authentication with {tokenUrl}", innerException);
        }
    }
}
