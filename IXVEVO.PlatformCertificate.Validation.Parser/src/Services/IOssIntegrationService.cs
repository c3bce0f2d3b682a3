using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Services
{
    /// <summary>
    /// Service interface for OSS integration with platform certificate services.
    /// Provides functionality for authentication, device data retrieval, and certificate requests.
    /// </summary>
    public interface IOssIntegrationService
    {
        /// <summary>
        /// Gets OSS authentication credentials from constructor parameters, command line arguments, or Budget file.
        /// Priority: Constructor parameters > Command line arguments > Budget file
        /// </summary>
        /// <param name="clientId">Optional client ID from command line arguments</param>
        /// <param name="clientSecret">Optional client secret from command line arguments</param>
        /// <returns>Tuple containing clientId and clientSecret, or null if not configured</returns>
        (string clientId, string clientSecret) GetCredentials(string clientId, string clientSecret);

        /// <summary>
        /// Gets device data for platform certificate request.
        /// Priority: Budget file > OA3Tool command line tool
        /// </summary>
        /// <returns>Device data or null if not available</returns>
        OssDeviceData GetDeviceData();

        /// <summary>
        /// Authenticates with OSS API using user credentials.
        /// </summary>
        /// <param name="customUrl">Optional custom URL for the authentication service.</param>
        /// <param name="clientId">Optional client ID from command line arguments</param>
        /// <param name="clientSecret">Optional client secret from command line arguments</param>
        /// <returns>Authentication token or null if authentication fails</returns>
        Task<string> AuthenticateWithUserCredentialsAsync(string customUrl = null, string clientId = null, string clientSecret = null);
        
        /// <summary>
        /// Gets platform certificate package from OSS API using device data and user credentials.
        /// </summary>
        /// <param name="customUrl">Optional custom URL for the API service.</param>
        /// <param name="clientId">Optional client ID from command line arguments</param>
        /// <param name="clientSecret">Optional client secret from command line arguments</param>
        /// <returns>Tuple containing the platform certificate package and device data, or null if request fails</returns>
        Task<(string certificatePackage, OssDeviceData deviceData)?> GetPlatformCertificatePackageAsync(
            string customUrl = null,
            string clientId = null,
            string clientSecret = null
        );

        /// <summary>
        /// Posts certificate request to OSS API with authentication.
        /// </summary>
        /// <param name="accessToken">Authentication access token.</param>
        /// <param name="devices">Collection of device data.</param>
        /// <param name="customUrl">Optional custom URL for the API service.</param>
        /// <param name="purchaseOrder">Purchase order information.</param>
        /// <returns>API response or null if request fails.</returns>
        Task<OssApiResponse> PostCertificateRequestAsync(string accessToken, IEnumerable<OssDeviceData> devices, string customUrl = null, string purchaseOrder = null);
    }
}
