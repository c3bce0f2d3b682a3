/*
 * Holds an error as a code string and a message string, and converts it to and from text through
 * ErrorInstanceSerializer. The constructors replace missing values, so neither property starts out
 * null.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    public class ErrorInstance
    {
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        public ErrorInstance() : this(string.Empty, string.Empty) { }

        public ErrorInstance(string errorCode, string errorMessage)
        {
            // Null arguments become empty strings, so readers of a new instance never see null.
            ErrorCode = errorCode ?? String.Empty;
            ErrorMessage = errorMessage ?? String.Empty;
        }

        public ErrorInstance(Exception exception, string errorCode = null)
        {
            // A missing code or exception falls back to the catalog's UnknownError code and
            // message.
            ErrorCode = errorCode ?? ErrorCatalog.GetCode(ErrorCodes.UnknownError);
            ErrorMessage = exception?.Message ?? ErrorCatalog.GetMessage(ErrorCodes.UnknownError);
        }

        public override string ToString()
        {
            return ErrorInstanceSerializer.Serialize(this, true);
        }

        public static ErrorInstance FromJson(string json)
        {
            return ErrorInstanceSerializer.Deserialize(json);
        }
    }
}
