/*
 * Defines the exception for bootlog evidence validation. The default code is
 * FailedEpscBootlogEvidenceValidation, and a null message becomes empty. The factory methods build
 * their text with CreateErrorInstanceMessage and append the caller's reason after "Reason: ".
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    public sealed class EpscBootlogEvidenceValidationException : PlatformCertificateException
    {
        public EpscBootlogEvidenceValidationException(string message) : this(message ?? string.Empty, ErrorCodes.FailedEpscBootlogEvidenceValidation) { }

        public EpscBootlogEvidenceValidationException(string message, ErrorCodes errorCode) : base((int)errorCode, message) { }

        public EpscBootlogEvidenceValidationException(string message, ErrorCodes errorCode, Exception innerException) : base((int)errorCode, message, innerException) { }

        public static EpscBootlogEvidenceValidationException WmiOperationFailed(string exceptionMessage)
        {
            // The code passed to CreateErrorInstanceMessage and the code given to the constructor
            // are both WMIOperationError.
            return new EpscBootlogEvidenceValidationException(CreateErrorInstanceMessage(ErrorCodes.WMIOperationError, "A WMI operation Error has occurred. Error while getting IXVEVO Endpoint Security Controller bootlog evidence - Reason: " + exceptionMessage), ErrorCodes.WMIOperationError);
        }

        public static EpscBootlogEvidenceValidationException DataProcessingFailed(string exceptionMessage)
        {
            // Both the message and the exception use EpscBootlogDataProcessingError.
            return new EpscBootlogEvidenceValidationException(CreateErrorInstanceMessage(ErrorCodes.EpscBootlogDataProcessingError, "IXVEVO Endpoint Security Controller bootlog evidence data processing failed - Reason: " + exceptionMessage), ErrorCodes.EpscBootlogDataProcessingError);
        }

        public static EpscBootlogEvidenceValidationException EvidenceRetrievalFailed(string exceptionMessage)
        {
            // The message is built with UnknownError, but this calls the one-argument constructor.
            // The exception's own code is therefore FailedEpscBootlogEvidenceValidation.
            return new EpscBootlogEvidenceValidationException(CreateErrorInstanceMessage(ErrorCodes.UnknownError, "Retrieve the IXVEVO Endpoint Security Controller Bootlog Evidence Error - Reason: " + exceptionMessage));
        }
    }
}
