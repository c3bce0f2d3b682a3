/*
 * Describes the comparison of one expected value against one actual value. The constructor fixes
 * whether they match, the severity that applies and a readable reason.
 */
using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class FieldValidationResult
    {
        public string Type { get; }
        public string? ExpectedValue { get; }
        public string? ActualValue { get; }
        public bool IsEqual { get; }
        public string Severity { get; }
        public string? ReasonMessage { get; }
 

        public FieldValidationResult(string type, string? expectedValue = null, string? actualValue = null, bool? isValid = null, string severity = "Error",  string? reasonMessage = null)
        {
            Type = type;
            ExpectedValue = expectedValue;
            ActualValue = actualValue;
            // An explicit isValid overrides the comparison; only when it is null are expectedValue
            // and actualValue compared with IsEqual.
            IsEqual = isValid ?? expectedValue.IsEqual(actualValue);
            // A match always reports severity "None", whatever severity was passed, so a "Warning"
            // passed for a matching field is discarded.
            Severity = IsEqual ? "None" : severity;
            ReasonMessage = BuildReasonMessage(IsEqual, ExpectedValue, ActualValue, reasonMessage);          
        }

        public override bool Equals(object? obj)
        {
            return obj is FieldValidationResult other &&
                   Type.Equals(other.Type, StringComparison.Ordinal) &&
                   ExpectedValue.IsEqual(other.ExpectedValue) &&
                   ActualValue.IsEqual(other.ActualValue) &&
                   IsEqual == other.IsEqual &&
                   Severity.Equals(other.Severity, StringComparison.Ordinal) &&
                   ReasonMessage.IsEqual(other.ReasonMessage);
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();

            hash.Add(Type);
            hash.Add(ExpectedValue);
            hash.Add(ActualValue);
            hash.Add(IsEqual);
            hash.Add(Severity);
            hash.Add(ReasonMessage);

            return hash.ToHashCode();
        }

        /// <summary>
        /// A failing field with no reason text gets a generated one. For example, expected "8GB"
        /// and actual "16GB" give "Failed since actual [16GB] is not equal to expected [8GB]", and
        /// a null value prints as empty brackets. A passing field keeps whatever reason was passed,
        /// which may be null.
        /// </summary>
        private static string? BuildReasonMessage(bool isValid, string? expected, string? actual, string? reasonMessage)
        {
            if (!isValid && string.IsNullOrEmpty(reasonMessage))
            {
                return "Failed since actual [" + actual + "] is not equal to expected [" + expected + "]";
            }

            return reasonMessage;
        }
    }
}
