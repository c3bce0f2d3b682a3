namespace IXVEVO.PlatformCertificate.Validation.Commons.Constants
{
    /// <summary>
    /// Contains constant URL endpoints used throughout the Platform Certificate Validation application.
    /// These endpoints are used for various API calls and service communications.
    /// </summary>
    public static class ApiEndpoints
    {
        /// <summary>
        /// IXVEVO Order Status Service (OSS) production endpoint.
        /// Base URL for production IXVEVO order status API services.
        /// </summary>
        public const string OssProd = "https://orderstatus.example/";

        /// <summary>
        /// IXVEVO Order Status Service (OSS) Platform Certificates endpoint.
        /// Used to retrieve platform certificate information via POST requests.
        /// </summary>
        public const string OssPlatformCerts = "api/v1/platformCerts";

        /// <summary>
        /// IXVEVO Order Status Service (OSS) OAuth 2.0 token endpoint (client credentials grant).
        /// </summary>
        public const string OssToken = "oauth/v1/token";
    }
}
