namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models
{
    /// <summary>
    /// Represents the outcome of a validation check
    /// </summary>
    internal enum ValidationCheckOutcome
    {
        /// <summary>
        /// The validation check completed successfully
        /// </summary>
        Passed,

        /// <summary>
        /// The validation check failed
        /// </summary>
        Failed,

        /// <summary>
        /// The validation check was skipped
        /// </summary>
        Skipped
    }
}
