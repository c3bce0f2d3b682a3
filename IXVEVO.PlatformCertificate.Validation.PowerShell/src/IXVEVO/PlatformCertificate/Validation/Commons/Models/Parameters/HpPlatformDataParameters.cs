namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters
{
    /// <summary>
    /// Names used by the Get-HPPlatformData cmdlet.
    /// </summary>
    public static class HpPlatformDataParameters
    {
        /// <summary>
        /// The noun in the cmdlet's name and in its log lines.
        /// </summary>
        public const string CommandName = "HPPlatformData";
    }
}
