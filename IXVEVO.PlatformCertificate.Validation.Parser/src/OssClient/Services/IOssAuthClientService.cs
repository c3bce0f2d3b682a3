using System.Threading.Tasks;

namespace IXVEVO.PlatformCertificate.Validation.OssClient.Services
{
    /// <summary>
    /// Gets access tokens for the IXVEVO Order Status Service (OSS).
    /// </summary>
    public interface IOssAuthClientService
    {
        /// <summary>
        /// Requests an access token with the client credentials. A custom URL points the request at
        /// that URL's host instead of the production service.
        /// </summary>
        Task<string> GetAccessTokenAsync(string clientId, string clientSecret, string customUrl = null);
    }
}
