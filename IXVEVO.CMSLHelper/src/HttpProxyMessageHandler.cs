using System.Net;
using System.Net.Http;

namespace IXVEVO.CMSLHelper
{
    /// <summary>
    /// Message handler that sends through the system's proxy with the default credentials.
    /// </summary>
    public class HttpProxyMessageHandler : HttpClientHandler
    {
        public HttpProxyMessageHandler()
        {
            Proxy = WebRequest.GetSystemWebProxy();
            Proxy.Credentials = CredentialCache.DefaultCredentials;
        }
    }
}
