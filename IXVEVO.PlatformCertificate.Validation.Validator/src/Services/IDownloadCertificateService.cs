/*
 * Contract for downloading certificates for a set of devices using client credentials, returning a
 * list of DeviceDownloadResult. The URL, purchase order, output folder and invalid entries are
 * optional and default to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

public interface IDownloadCertificateService
{
    Task<List<DeviceDownloadResult>> DownloadCertificatesAsync(string clientId, string clientSecret, IEnumerable<OssDeviceData> devices, string customUrl = null, string purchaseOrder = null, string outputFolder = null, IReadOnlyList<(string CertificateContent, string SerialNumber)> invalidEntries = null);
}
