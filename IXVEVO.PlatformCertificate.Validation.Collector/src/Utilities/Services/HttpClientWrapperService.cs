using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Utilities.Services
{
    /// <summary>
    /// Wrapper service for HttpClientWrapper.
    /// </summary>
    public class HttpClientWrapperService : IHttpClientWrapperService, IDisposable
    {
        /// <summary>
        /// One HttpClient per wrapper, so headers added through AddHeader apply to every later
        /// request from this instance.
        /// </summary>
        private readonly HttpClient _httpClient;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpClientWrapperService"/> class.
        /// </summary>
        public HttpClientWrapperService()
        {
            // With no handler supplied, HttpClient creates its own handler and disposes it
            // together with the client.
            _httpClient = new HttpClient { };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpClientWrapperService"/> class.
        /// <param name="handler">An HttpClientHandler to be used.</param>
        /// </summary>
        public HttpClientWrapperService(HttpClientHandler handler)
        {
            // By this overload HttpClient disposes the handler along with itself. The caller must
            // not reuse the handler after this wrapper is disposed.
            _httpClient = new HttpClient(handler);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="HttpClientWrapperService"/> class.
        /// </summary>
        ~HttpClientWrapperService()
        {
            Dispose(disposing: false);
        }

        /// <summary>
        /// Adds a header to the HTTP request.
        /// </summary>
        /// <param name="name">Name of the header.</param>
        /// <param name="value">Value of the header.</param>
        public void AddHeader(string name, string value)
        {
            // Remove-then-add makes AddHeader replace a value rather than append one. Calling it
            // twice with the same name leaves only the last value.
            if (_httpClient.DefaultRequestHeaders.Contains(name))
            {
                _httpClient.DefaultRequestHeaders.Remove(name);
            }
            _httpClient.DefaultRequestHeaders.Add(name, value);
        }

        /// <summary>
        /// Downloads data from the specified URL.
        /// </summary>
        /// <param name="address">The URL to download from.</param>
        /// <returns>Byte[].</returns>
        public async Task<byte[]> DownloadDataAsync(string address)
        {
            // GetByteArrayAsync throws HttpRequestException on a non-success status, so no status
            // check is needed here.
            return await _httpClient.GetByteArrayAsync(address);
        }

        /// <summary>
        /// Performs HTTP POST request with the specified URL and content.
        /// </summary>
        /// <param name="url">The URL endpoint for the HTTP POST request.</param>
        /// <param name="content">The content of the HTTP request.</param>
        /// <returns>The response body as a string.</returns>
        /// <exception cref="HttpRequestException">Thrown when the HTTP request is unsuccessful.</exception>
        public async Task<string> PostAsync(string url, HttpContent content)
        {
            HttpResponseMessage response = await _httpClient.PostAsync(url, content);

            // The error body is read before throwing so the server's explanation ends up in the
            // exception message.
            if (!response.IsSuccessStatusCode)
            {
                string errorContent = await response.Content.ReadAsStringAsync();
                throw new HttpRequestException($"Request failed with status {response.StatusCode}: {errorContent}");
            }

            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="HttpClientWrapperService"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="HttpClientWrapperService"/>and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes Dispose idempotent. A second call, or the finalizer after an
            // explicit Dispose, does nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Managed objects are touched only when disposing is true. On the finalizer
                    // path the client may already have been finalized.
                    _httpClient?.Dispose();
                }
                _disposed = true;
            }
        }

    }
}
