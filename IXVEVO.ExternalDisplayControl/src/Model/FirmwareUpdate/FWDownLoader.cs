using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using IXVEVO.ExternalControl.Log;

namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    /// <summary>
    /// Class is responsible for downloading content from TestFTP
    /// </summary>
    internal class FWDownLoader : IDisposable
    {
        private readonly ILogger _logger;

        // Since, only one GET request will be done through an object
        // Using the same instance for all the HTTP calls is fine
        private HttpClient HttpClient { get; }

        public FWDownLoader(ILogger loggerInstance, UriBuilder address)
        {
            _logger = loggerInstance;
            _logger.WriteLog(EventLevel.Informational, "Inside FWDownLoader : Constructor");

            HttpClientHandler clientHandler = new HttpClientHandler { AllowAutoRedirect = true,
                                ClientCertificateOptions = ClientCertificateOption.Automatic };
            HttpClient = new HttpClient(clientHandler) { BaseAddress = address.Uri };
            HttpClient.DefaultRequestHeaders.Accept.Clear();
            HttpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            HttpClient.DefaultRequestHeaders.Add("Connection", "Keep-Alive");

            var nonValidatingHeaders = typeof(HttpRequestHeaders).GetField("invalidHeaders", BindingFlags.Static | BindingFlags.NonPublic)
                                      ?? typeof(HttpRequestHeaders).GetField("s_invalidHeaders", BindingFlags.Static | BindingFlags.NonPublic);

            if (nonValidatingHeaders != null)
            {
                ((HashSet<string>)nonValidatingHeaders.GetValue(null)).Remove("Content-Type");
            }

            HttpClient.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json");
        }

        /// <summary>
        /// HTTp GET call to fetch the ftp content
        /// </summary>
        /// <param name="url">URL to hit</param>
        private async Task<StringReader> GetAsync(UriBuilder url)
        {
            _logger.WriteLog(EventLevel.Informational, "FWDownLoader : Inside GetAsync");

            // Creating var url since, UriBuilder can't be used in the HTTP call. Using this
            // variable in creating request object.
            var urlVar = url;
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri(urlVar.ToString()),
                Method = HttpMethod.Get
            };

            try
            {
                var response = await HttpClient.SendAsync(request);
                _logger.WriteLog(EventLevel.Informational, string.Format("FWDownLoader : Inside GetAsync : Response success status code = {0}", response.IsSuccessStatusCode));
                if (response.IsSuccessStatusCode)
                {
                    return new StringReader(await response.Content.ReadAsStringAsync());
                }

                _logger.WriteLog(EventLevel.Error, string.Format("GetAsync request {0} failed, the status code is: {1}-{2}", response.StatusCode, response.StatusCode, request.RequestUri));
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return new StringReader(response.StatusCode.ToString());
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return null;
        }

        /// <summary>
        /// Reads the text content with the given URL
        /// </summary>
        /// <param name="url"> defines FTP address </param>
        /// <returns> returns the text stream </returns>
        internal Task<StringReader> GetRecipeXmlResponse(UriBuilder url)
        {
            _logger.WriteLog(EventLevel.Informational, "FWDownLoader : Inside GetRecipeXmlResponse");
            Task<StringReader> response = null;
            try
            {
                response = GetAsync(url);
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            return response;
        }

        public void Dispose()
        {
        }
    }
}
