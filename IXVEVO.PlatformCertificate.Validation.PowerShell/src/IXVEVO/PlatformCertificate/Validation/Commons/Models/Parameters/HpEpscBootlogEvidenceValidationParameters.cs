namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters
{
    /// <summary>
    /// Names used by the Invoke-HPEpscBootlogEvidenceValidation cmdlet.
    /// </summary>
    public static class HpEpscBootlogEvidenceValidationParameters
    {
        /// <summary>
        /// The noun in the cmdlet's name and in its log lines.
        /// </summary>
        public const string CommandName = "HPEpscBootlogEvidenceValidation";
    }
}
