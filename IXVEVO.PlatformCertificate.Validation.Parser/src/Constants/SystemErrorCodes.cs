namespace IXVEVO.PlatformCertificate.Validation.Parser.Constants
{
    /// <summary>
    /// A partial list of the Win32 error codes as defined by Winerror.h
    /// https://msdn.microsoft.com/en-us/library/cc231199.aspx
    /// </summary>
    public static class SystemErrorCodes
    {
        /// <summary>
        /// Plain Win32 codes, not HRESULTs; compare them against last-error values.
        /// </summary>
        public const int InsufficientBufferSize = 122;
        public const int UefiVariableNotFound = 203;
    }
}
