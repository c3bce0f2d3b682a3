namespace IXVEVO.PlatformCertificate.Validation.Commons.Constants
{
    /// <summary>
    /// Describes the type of input path (Directory, File, Unknown, or ZIP file)
    /// Used to determine which validation logic to apply in V1 (File/Directory) and V2 (Directory/ZIP) versions
    /// </summary>
    public enum CertificateInputType
    {
        /// <summary>
        /// Input path is a Directory (e.g., dirWithOneCert1)
        /// V1: Check specific files, V2: Check certificate1/2 folders and CSV
        /// </summary>
        Directory,

        /// <summary>
        /// Input path is a File (e.g., hpPlatformCert.cer)
        /// V1: Check files only, V2: Invalid input
        /// </summary>
        File,

        /// <summary>
        /// Input path type cannot be determined
        /// In V1: Log error and exit, V2: Log error and exit
        /// </summary>
        Unknown,

        /// <summary>
        /// Input path is a ZIP file containing certificates
        /// V1: Not supported, V2: Extract to temp folder
        /// </summary>
        Zip
    }
}
