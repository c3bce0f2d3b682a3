namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models
{
    /// <summary>
    /// Result of EpSC certificate chain validation.
    /// </summary>
    public class CertificateChainValidationResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether there were validation errors.
        /// </summary>
        public bool HasErrors { get; init; }

        /// <summary>
        /// Gets or sets a value indicating whether [leaf issued by device id cert].
        /// </summary>
        /// <value>
        /// <c>true</c> if [leaf issued by device id cert]; otherwise, <c>false</c>.
        /// </value>
        public bool LeafIssuedByDeviceIdCert { get; init; }

        /// <summary>
        /// Gets or sets a value indicating whether [root issuer same as subject].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [root issuer same as subject]; otherwise, <c>false</c>.
        /// </value>
        public bool RootIssuerSameAsSubject { get; init; }

        /// <summary>
        /// Gets or sets a value indicating whether [leaf cert signature valid].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [leaf cert signature valid]; otherwise, <c>false</c>.
        /// </value>
        public bool LeafCertSignatureValid { get; init; }

        /// <summary>
        /// Gets or sets a value indicating whether [root cert signature valid].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [root cert signature valid]; otherwise, <c>false</c>.
        /// </value>
        public bool RootCertSignatureValid { get; init; }
    }
}
