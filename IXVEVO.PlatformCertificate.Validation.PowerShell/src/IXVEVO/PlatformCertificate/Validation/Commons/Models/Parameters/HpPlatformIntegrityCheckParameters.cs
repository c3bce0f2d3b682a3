namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters
{
    /// <summary>
    /// Names used by the Invoke-HPPlatformIntegrityCheck cmdlet.
    /// </summary>
    public static class HpPlatformIntegrityCheckParameters
    {
        /// <summary>
        /// The noun in the cmdlet's name and in its log lines.
        /// </summary>
        public const string CommandName = "HPPlatformIntegrityCheck";
    }
}
