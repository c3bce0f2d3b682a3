namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters
{
    /// <summary>
    /// Names used by the Invoke-HPTPMCredentialValidation cmdlet.
    /// </summary>
    public static class HpTpmCredentialValidationParameters
    {
        /// <summary>
        /// The noun in the cmdlet's name and in its log lines.
        /// </summary>
        public const string CommandName = "HPTPMCredentialValidation";
    }
}
