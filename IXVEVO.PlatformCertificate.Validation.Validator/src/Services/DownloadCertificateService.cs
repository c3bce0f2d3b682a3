/*
 * Requests platform-certificate packages from the OSS service for a device list or a purchase
 * order. Each returned package is base64 decoded and saved as a zip named after its serial number.
 * Results come in three groups, in this order: entries rejected before the request, one per device
 * in the answer, and one per requested device the answer leaves out. Authentication runs before
 * the certificate request, and both calls get the same optional custom URL. A bad package or a
 * write failure fails only that device; exceptions from the OSS calls themselves are not caught
 * here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IXVEVO.PlatformCertificate.Validation.Commons.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Asks the OSS service for the certificate packages of a device list or a purchase order and
/// writes each package as "serial.zip" into the output folder, one result per device.
/// </summary>
public class DownloadCertificateService(IOssIntegrationService ossIntegrationService = null, IFileWrapperService fileWrapperService = null) : IDownloadCertificateService
{
    private readonly IOssIntegrationService _ossIntegrationService = ossIntegrationService ?? OssIntegrationServiceFactory.GetInstance();
    private readonly IFileWrapperService _fileWrapperService = fileWrapperService ?? new FileWrapperService();

    /// <inheritdoc/>
    public async Task<List<DeviceDownloadResult>> DownloadCertificatesAsync(string clientId, string clientSecret, IEnumerable<OssDeviceData> devices, string customUrl = null,
        string purchaseOrder = null, string outputFolder = null, IReadOnlyList<(string CertificateContent, string SerialNumber)> invalidEntries = null)
    {
        // Entries rejected before the request (the line and the reason) fail without a request.
        var results = (invalidEntries ?? []).Select(entry =>
        {
            // The text before the first semicolon becomes the serial and the text after it the
            // product; the product is empty when there is no semicolon. The entry's SerialNumber
            // member fills the slot that the other failure results fill with a message.
            var parts = entry.CertificateContent.Split(';');
            return new DeviceDownloadResult(parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : string.Empty, purchaseOrder, false, entry.SerialNumber);
        }).ToList();

        var requested = (devices ?? []).ToList();
        // A purchase order alone is enough to send the request.
        if (requested.Count == 0 && string.IsNullOrWhiteSpace(purchaseOrder))
        {
            Log.Warning("No valid device to request platform certificates for");
            return results;
        }

        var accessToken = await _ossIntegrationService.AuthenticateWithUserCredentialsAsync(customUrl, clientId, clientSecret);
        var response = await _ossIntegrationService.PostCertificateRequestAsync(accessToken, requested, customUrl, purchaseOrder);

        // Without an output folder, packages go to the process's current directory.
        var folder = string.IsNullOrWhiteSpace(outputFolder) ? Directory.GetCurrentDirectory() : outputFolder;
        if (!_fileWrapperService.DirectoryExists(folder))
        {
            _fileWrapperService.CreateDirectory(folder);
        }

        var returned = response?.Data ?? [];
        foreach (var data in returned)
        {
            results.Add(Save(data, folder, purchaseOrder));
        }

        // A requested device the answer leaves out has no package.
        results.AddRange(requested
            .Where(d => !returned.Any(x => x.SerialNumber == d.SerialNumber && x.ProductNumber == d.ProductNumber))
            .Select(d => new DeviceDownloadResult(d.SerialNumber, d.ProductNumber, purchaseOrder, false, "No platform certificate returned for this device.")));

        return results;
    }

    private DeviceDownloadResult Save(CertificateInfo data, string folder, string purchaseOrder)
    {
        // A returned entry with no package becomes a failure carrying the service's status text.
        if (string.IsNullOrWhiteSpace(data.CertificatePackage))
        {
            return new DeviceDownloadResult(data.SerialNumber, data.ProductNumber, purchaseOrder, false, $"No certificate package. Status: {data.Status}");
        }

        try
        {
            // The serial goes into the file name unchanged, so two entries with the same serial
            // write to the same file.
            var path = Path.Combine(folder, $"{data.SerialNumber}.zip");
            _fileWrapperService.WriteAllBytes(path, Convert.FromBase64String(data.CertificatePackage));
            Log.Information("Saved platform certificate package of {SerialNumber} to {Path}", data.SerialNumber, path);
            return new DeviceDownloadResult(data.SerialNumber, data.ProductNumber, purchaseOrder, true);
        }
        catch (Exception ex) when (ex is FormatException or IOException or UnauthorizedAccessException)
        {
            return new DeviceDownloadResult(data.SerialNumber, data.ProductNumber, purchaseOrder, false, ex.Message);
        }
    }
}
