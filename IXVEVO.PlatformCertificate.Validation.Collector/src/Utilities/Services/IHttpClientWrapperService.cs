/*
 * Disposable HTTP helper: add headers, then download bytes or post content and receive a string.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Utilities.Services;

public interface IHttpClientWrapperService : IDisposable
{
    void AddHeader(string name, string value);

    Task<byte[]> DownloadDataAsync(string address);

    Task<string> PostAsync(string url, HttpContent content);
}
