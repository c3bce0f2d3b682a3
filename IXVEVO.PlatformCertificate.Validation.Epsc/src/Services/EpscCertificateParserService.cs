/*
 * Loads EpSC certificates either from a PEM-style text file or from BIOS settings read over WMI,
 * and writes them back out as annotated PEM. Both loaders decode base64 into X509Certificate2
 * objects. CertificateDownloadException and ConfigurationErrorsException pass through unchanged,
 * and other errors become retrieval failures. The file loader requires an exact certificate count,
 * while the BIOS loader accepts whatever fields it finds and may return an empty array. The saver
 * writes certificates in array order and labels each by its position.
 */
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Epsc.Utilities;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    /// <summary>
    /// Service for handling EpSC certificate parsing and BIOS extraction.
    /// Implements IEpscCertificateParserService interface.
    /// </summary>
    /// <summary>
    /// Initializes a new instance of the <see cref="EpscCertificateParserService"/> class.
    /// </summary>
    /// <param name="biosSettingService">BIOS setting service for BIOS operations (optional for testing).</param>
    public class EpscCertificateParserService(IWmiService<ICollection<HpBiosSetting>>? biosSettingService = null) : IEpscCertificateParserService
    {
        /// <summary>
        /// Null unless injected; when it is null, ParseCertificatesFromBios builds its own
        /// WMI-backed BIOS setting service on each call.
        /// </summary>
        private readonly IWmiService<ICollection<HpBiosSetting>>? _biosSettingService = biosSettingService;

        /// <inheritdoc />
        public X509Certificate2[] ParseCertificatesFromFile(string filePath)
        {
            Log.Verbose("Starting to parse EpSC certificates from file: {FilePath}", filePath);

            // Checks run cheapest first (path text, then existence, then size), so the file is
            // read only once it passes all three.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw CertificateDownloadException.CertificateParsingFailed("File path cannot be null or empty.");
            }

            if (!System.IO.File.Exists(filePath))
            {
                throw CertificateDownloadException.CertificateParsingFailed($"The specified file was not found: {filePath}");
            }

            // Check file size
            var fileInfo = new System.IO.FileInfo(filePath);
            // ReadAllText loads the whole file into one string, so the size limit from the
            // constants class is enforced before reading.
            if (fileInfo.Length > EpscCertificateConstants.MaxFileSize) // 1MB
            {
                throw CertificateDownloadException.FileSizeExceeded(fileInfo.Name);
            }

            try
            {
                var certificates = new List<X509Certificate2>();
                var fileContent = System.IO.File.ReadAllText(filePath, System.Text.Encoding.UTF8);

                // Split the file content into individual certificate blocks using PEM regex
                var certificateBlocks = SplitPemCertificates(fileContent);

                // The block index, not the count of parsed certificates, picks the name logged for
                // each certificate, so the first block is named by position 0.
                for (int i = 0; i < certificateBlocks.Length; i++)
                {
                    var certBlock = certificateBlocks[i];
                    if (string.IsNullOrWhiteSpace(certBlock))
                    {
                        continue;
                    }

                    // Any decode or parse error on one block aborts the whole load with no partial
                    // result, and only the inner message is kept.
                    try
                    {
                        // Create X509Certificate2 from base64 content
                        var certBytes = Convert.FromBase64String(certBlock);
                        var certificate = new X509Certificate2(certBytes);
                        certificates.Add(certificate);

                        var certName = EpscCertificateConstants.GetCertificateName(i);
                        Log.Verbose("Found EpSC certificate {CertName} (Serial: {SerialNumber})",
                            certName, certificate.SerialNumber);
                    }
                    catch (Exception ex)
                    {
                        throw CertificateDownloadException.CertificateParsingFailed(ex.Message);
                    }
                }

                // The empty case is reported before the count check, so a file with no PEM blocks
                // gets its own message rather than a count mismatch.
                if (certificates.Count == 0)
                {
                    throw CertificateDownloadException.CertificateParsingFailed(
                        "No valid EpSC certificates found in the specified file.");
                }

                // Exactly the expected number is required, so a file with too many blocks fails
                // just as one with too few does.
                if (certificates.Count != EpscCertificateConstants.ExpectedCertificateCount)
                {
                    throw CertificateDownloadException.CertificateParsingFailed(
                        string.Format("Expected {0} certificates but found {1}.",
                            EpscCertificateConstants.ExpectedCertificateCount, certificates.Count));
                }

                return [.. certificates];
            }
            catch (Exception ex) when (ex is not CertificateDownloadException and not System.Configuration.ConfigurationErrorsException)
            {
                // Reached only for exceptions other than CertificateDownloadException and
                // ConfigurationErrorsException, such as I/O errors from reading the file; those
                // two types propagate unchanged and keep their specific kind.
                throw CertificateDownloadException.CertificateRetrievalFailed(ex.Message);
            }
        }

        /// <inheritdoc />
        public X509Certificate2[] ParseCertificatesFromBios()
        {
            Log.Verbose("Starting to extract EpSC certificates from BIOS settings");

            try
            {
                var certificates = new List<X509Certificate2>();

                // Falls back to a new HpBiosSettingService with fresh WMI helpers when none was
                // injected, so tests can substitute the setting source.
                var biosSettingsService = _biosSettingService ?? new HpBiosSettingService(
                        new WmiHelper(),
                        new WmiManagementObjectService());

                // Get all BIOS settings
                var biosSettings = biosSettingsService.GetData();

                // Fast fail: Check EpSC BIOS Version before proceeding
                EpscSystemChecker.CheckEpscVersion(biosSettings);

                // Reaching here means CheckEpscVersion did not throw for the settings just
                // retrieved.
                Log.Verbose("EpSC'24+ system detected, proceeding to extract certificates");

                // Extract EpSC certificate fields from BIOS settings
                var certificateFields = EpscCertificateConstants.BiosCertificateFieldNames;

                // Fields are tried in the order of BiosCertificateFieldNames, so the returned
                // array follows that order; a missing or blank field is skipped and shortens the
                // array rather than leaving a gap.
                for (int i = 0; i < certificateFields.Length; i++)
                {
                    var fieldName = certificateFields[i];
                    Log.Verbose("Searching for BIOS setting: {FieldName}", fieldName);

                    // Find the BIOS setting by name (case-insensitive)
                    var biosSetting = biosSettings.FirstOrDefault(s => 
                        !string.IsNullOrEmpty(s.Name) && 
                        s.Name.Equals(fieldName, StringComparison.OrdinalIgnoreCase));

                    // A setting whose name matches is still skipped when its value is blank, and
                    // if two settings match, FirstOrDefault takes the first.
                    if (biosSetting?.Value != null && !string.IsNullOrWhiteSpace(biosSetting.Value))
                    {
                        try
                        {
                            // Create X509Certificate2 from base64 content
                            var certBytes = Convert.FromBase64String(biosSetting.Value);
                            var certificate = new X509Certificate2(certBytes);
                            certificates.Add(certificate);

                            Log.Verbose("Successfully parsed EpSC certificate from BIOS setting {FieldName} (Serial: {SerialNumber})",
                                biosSetting.Name ?? "Unknown", certificate.SerialNumber);
                        }
                        catch (Exception ex)
                        {
                            Log.Verbose(ex, "Failed to parse certificate from BIOS setting {FieldName}", 
                                biosSetting.Name ?? "Unknown");
                            // Unlike a missing field, a field that is present but malformed fails
                            // the whole extraction.
                            throw CertificateDownloadException.CertificateParsingFailed(ex.Message);
                        }
                    }
                    else
                    {
                        Log.Verbose("BIOS setting {FieldName} not found or has empty value", fieldName);
                    }
                }

                // This is not an error: with no certificate fields populated the caller gets an
                // empty array and a warning, whereas the file loader throws.
                if (certificates.Count == 0)
                {
                    Log.Warning("No EpSC certificates found in BIOS settings");
                    return [];
                }

                Log.Verbose("Successfully extracted {CertificateCount} EpSC certificates from BIOS",
                    certificates.Count);
                return [.. certificates];
            }
            catch (Exception ex) when (ex is not CertificateDownloadException and not System.Configuration.ConfigurationErrorsException)
            {
                throw CertificateDownloadException.CertificateRetrievalFailed(ex.Message);
            }
        }

        /// <inheritdoc />
        public void SaveCertificatesToFile(X509Certificate2[] certificates, string filePath)
        {
            // A null array fails here, before the try, so the exception is not wrapped in
            // CertificateDownloadException.
            Log.Verbose("Starting to save {CertificateCount} EpSC certificates to file: {FilePath}",
                certificates.Length, filePath);

            try
            {
                // The whole file is built in memory and written in one call, so a failure while
                // formatting writes nothing.
                var fileContent = new StringBuilder();

                // Convert each certificate to PEM format with proper header attributes
                for (int i = 0; i < certificates.Length; i++)
                {
                    var certificate = certificates[i];

                    // Convert certificate to PEM format
                    string base64Content = Convert.ToBase64String(certificate.Export(X509ContentType.Cert));

                    // Format the base64 content with line wrapping at 64 characters
                    var formattedContent = new StringBuilder();
                    // Wraps the base64 at 64 characters per line; for example, 1,000 characters
                    // become 15 full lines and one line of 40.
                    for (int j = 0; j < base64Content.Length; j += 64)
                    {
                        int lineLength = Math.Min(64, base64Content.Length - j);
                        formattedContent.AppendLine(base64Content.Substring(j, lineLength));
                    }

                    // Get certificate name by position for friendlyName
                    string friendlyName = EpscCertificateConstants.GetCertificateName(i);

                    // Calculate SHA-384 digest
                    using var sha384 = System.Security.Cryptography.SHA384.Create();
                    // The digest covers the DER bytes and is written as uppercase hex without
                    // separators: BitConverter gives "AB-CD", and removing the dashes gives
                    // "ABCD".
                    string sha384Digest = BitConverter.ToString(sha384.ComputeHash(certificate.RawData))
                        .Replace("-", "");

                    // Add certificate header attributes and PEM content
                    fileContent.AppendLine("Bag Attributes");
                    fileContent.AppendLine($"friendlyName: {friendlyName}");
                    fileContent.AppendLine($"subject: {certificate.Subject}");
                    fileContent.AppendLine($"issuer:  {certificate.Issuer}");
                    fileContent.AppendLine($"sha384_digest: {sha384Digest}");
                    fileContent.AppendLine("-----BEGIN CERTIFICATE-----");
                    // TrimEnd drops the final line break left by AppendLine, so the END marker
                    // follows on the next line with no blank line between.
                    fileContent.Append(formattedContent.ToString().TrimEnd());
                    fileContent.AppendLine();
                    // No newline follows the END marker; the separator below is added only between
                    // certificates, so the file has no trailing newline.
                    fileContent.Append("-----END CERTIFICATE-----");

                    // Add newline between certificates (except for the last one)
                    if (i < certificates.Length - 1)
                    {
                        fileContent.AppendLine();
                    }
                }

                // Relative paths resolve against the current directory, and the absolute form is
                // what gets checked, created and logged.
                var fullPath = Path.GetFullPath(filePath);

                // Ensure directory exists
                var directory = Path.GetDirectoryName(fullPath);
                // A bare file name gives an empty directory, which is skipped; otherwise any
                // missing folders are created before writing.
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                // Write to file
                System.IO.File.WriteAllText(fullPath, fileContent.ToString());

                Log.Verbose("Successfully saved {CertificateCount} EpSC certificates to: {FullPath}",
                    certificates.Length, fullPath);
            }
            catch (Exception ex)
            {
                // Every failure here is rewrapped as a retrieval failure carrying only the
                // message, including one that is already a CertificateDownloadException.
                throw CertificateDownloadException.CertificateRetrievalFailed(ex.Message);
            }
        }
        /// <summary>
        /// Returns the base64 body from capture group 1 of each pattern match, with CR, LF, space
        /// and tab removed, and skips bodies that end up empty.
        /// </summary>
        private static string[] SplitPemCertificates(string pemContent)
        {
            // Use regex to find all certificate blocks
            var matches = EpscCertificateConstants.CertificatePattern.Matches(pemContent);

            var certificates = new List<string>();
            foreach (Match match in matches)
            {
                // Group 1 must exist; a pattern without a capture group would yield no
                // certificates rather than throw.
                if (match.Success && match.Groups.Count > 1)
                {
                    var certContent = match.Groups[1].Value;

                    // Clean up the base64 content (remove any whitespace)
                    certContent = certContent.Replace("\r", "").Replace("\n", "").Replace(" ", "").Replace("\t", "");

                    if (!string.IsNullOrWhiteSpace(certContent))
                    {
                        certificates.Add(certContent);
                    }
                }
            }

            return [.. certificates];
        }

    }
}
