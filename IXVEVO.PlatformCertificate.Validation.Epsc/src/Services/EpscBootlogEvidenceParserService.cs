using System;
using System.Collections.Generic;
using System.IO;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Utilities;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    /// <summary>
    /// Service for parsing and managing EpSC bootlog evidence files.
    /// This service handles the complete workflow of:
    /// 1. Loading evidence files from disk or from the BIOS
    /// 2. Parsing the binary evidence data
    /// 3. Validating evidence integrity
    /// </summary>
    public class EpscBootlogEvidenceParserService : IEpscBootlogEvidenceParserService
    {
        private readonly IWmiService<HpEpscBootlogEvidence> _epscBootlogEvidenceService;
        private readonly IWmiHelper _wmiHelper;
        private readonly IWmiManagementObjectService _wmiManagementObjectService;
        private readonly IWmiService<ICollection<HpBiosSetting>> _biosSettingService;

        /// <summary>
        /// Initializes a new instance of the EpscBootlogEvidenceParserService.
        /// </summary>
        /// <param name="epscBootlogEvidenceService">Optional EpSC bootlog evidence service, uses default if null.</param>
        /// <param name="wmiHelper">Optional WMI helper, uses default if null.</param>
        /// <param name="wmiManagementObjectService">Optional WMI management object service, uses default if null.</param>
        /// <param name="biosSettingService">Optional BIOS setting service for version checking, uses default if null.</param>
        public EpscBootlogEvidenceParserService(
            IWmiService<HpEpscBootlogEvidence> epscBootlogEvidenceService = null,
            IWmiHelper wmiHelper = null,
            IWmiManagementObjectService wmiManagementObjectService = null,
            IWmiService<ICollection<HpBiosSetting>> biosSettingService = null)
        {
            // The evidence service is left null rather than defaulted, because the default service
            // needs the nonce, which is only known per call in GetEvidenceFromBios.
            _epscBootlogEvidenceService = epscBootlogEvidenceService;
            _wmiHelper = wmiHelper ?? new WmiHelper();
            _wmiManagementObjectService = wmiManagementObjectService ?? new WmiManagementObjectService();
            // This is also left null so that GetEvidenceFromBios builds the default from the
            // current WMI helpers.
            _biosSettingService = biosSettingService;
        }

        /// <summary>
        /// Loads and parses EpSC bootlog evidence from a file.
        /// This method reads the evidence file, parses it, and prepares it for validation.
        /// </summary>
        /// <param name="filePath">Path to the evidence file.</param>
        /// <returns>Parsed EpSC bootlog evidence data.</returns>
        /// <exception cref="CertificateDownloadException">If the file path is invalid, the file is missing, too large or empty.</exception>
        /// <exception cref="EpscBootlogEvidenceValidationException">If parsing or validation fails.</exception>
        public ParsedEpscBootlogEvidence GetEvidenceFromFile(string filePath)
        {
            Log.Verbose("Starting to load and parse EpSC bootlog evidence from file: {FilePath}", filePath);

            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw CertificateDownloadException.CertificateParsingFailed("File path cannot be null or empty.");
            }

            if (!File.Exists(filePath))
            {
                throw CertificateDownloadException.CertificateParsingFailed($"The specified file was not found: {filePath}");
            }

            // Check file size before loading to prevent memory exhaustion
            var fileInfo = new FileInfo(filePath);
            // The size is checked before reading so that a huge file is never loaded into memory;
            // valid evidence is about 645 bytes.
            const long maxFileSizeBytes = 1024 * 1024; // 1MB limit
            if (fileInfo.Length > maxFileSizeBytes)
            {
                throw CertificateDownloadException.FileSizeExceeded(fileInfo.Name);
            }

            try
            {
                var evidenceData = File.ReadAllBytes(filePath);
                // An empty file is reported as a download error before parsing, so it does not
                // surface as the less clear under-645-byte parse error.
                if (evidenceData.Length == 0)
                {
                    throw CertificateDownloadException.CertificateParsingFailed("EpSC bootlog evidence file is empty.");
                }

                Log.Verbose("Loaded {FileSize} bytes of EpSC bootlog evidence from file: {FilePath}", evidenceData.Length, filePath);
                var parsedEvidence = ParseEvidenceData(evidenceData);
                Log.Verbose("Successfully parsed EpSC evidence from file: {FilePath}", filePath);
                return parsedEvidence;
            }
            catch (Exception ex) when (ex is not CertificateDownloadException
                                      && ex is not EpscBootlogEvidenceValidationException
                                      && ex is not System.Management.Automation.ParameterBindingException
                                      && ex is not System.Configuration.ConfigurationErrorsException)
            {
                throw EpscBootlogEvidenceValidationException.EvidenceRetrievalFailed(ex.Message);
            }
        }

        /// <summary>
        /// Extracts EpSC bootlog evidence from the system BIOS using WMI.
        /// This method retrieves the evidence, parses it, and prepares it for validation.
        /// </summary>
        /// <returns>Parsed EpSC bootlog evidence data.</returns>
        /// <exception cref="System.Configuration.ConfigurationErrorsException">If the system is not EpSC capable.</exception>
        /// <exception cref="EpscBootlogEvidenceValidationException">If parsing or validation fails.</exception>
        public ParsedEpscBootlogEvidence GetEvidenceFromBios(byte[] nonce)
        {
            Log.Verbose("Starting to extract and parse EpSC bootlog evidence from BIOS");

            try
            {
                // Check EpSC version before attempting to get evidence data
                var biosSettingService = _biosSettingService ?? new HpBiosSettingService(_wmiHelper, _wmiManagementObjectService);
                // The capability check runs before any nonce work or evidence request, so a system
                // without the setting fails with a configuration error.
                var biosSettings = biosSettingService.GetData();
                EpscSystemChecker.CheckEpscVersion(biosSettings);

                Log.Verbose("EpSC'24+ system detected, proceeding to extract bootlog evidence");

                // Determine the final nonce to use
                bool wasExplicitlyProvided = nonce != null && nonce.Length > 0;
                // An empty array counts as not provided and yields a generated nonce, so only
                // non-empty arrays are checked for the 32-byte length.
                var finalNonce = EpscNonceUtility.ValidateAndProcessNonce(nonce, wasExplicitlyProvided);

                Log.Verbose("Extracting EpSC bootlog evidence from BIOS with {NonceType} nonce", wasExplicitlyProvided ? "provided" : "generated");

                // The default service is built with the final nonce, so the firmware signs this
                // exact challenge.
                var serviceToUse = _epscBootlogEvidenceService ?? new HpEpscBootlogEvidenceService(_wmiHelper, _wmiManagementObjectService, finalNonce);
                var evidenceData = serviceToUse.GetData();
                var parsedEvidence = ParseEvidenceData(evidenceData.EvidenceData);

                Log.Verbose("Successfully parsed EpSC evidence from BIOS");
                return parsedEvidence;
            }
            catch (Exception ex) when (ex is not CertificateDownloadException
                                      && ex is not EpscBootlogEvidenceValidationException
                                      && ex is not System.Management.Automation.ParameterBindingException
                                      && ex is not System.Configuration.ConfigurationErrorsException)
            {
                throw EpscBootlogEvidenceValidationException.EvidenceRetrievalFailed(ex.Message);
            }
        }

        /// <summary>
        /// Saves evidence data to a file.
        /// </summary>
        /// <param name="evidenceData">The evidence data to save.</param>
        /// <param name="filePath">The file path where the evidence should be saved.</param>
        public void SaveEvidenceToFile(byte[] evidenceData, string filePath)
        {
            // A null evidenceData throws here, outside the try block, so it is not wrapped like
            // the other errors.
            Log.Verbose("Starting to save {EvidenceSize} bytes of EpSC bootlog evidence to file: {FilePath}", evidenceData.Length, filePath);
            
            try
            {
                var fullPath = Path.GetFullPath(filePath);
                var directory = Path.GetDirectoryName(fullPath);
                
                // Missing parent directories are created; a bare file name resolves against the
                // current directory.
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                
                // An existing file at this path is overwritten without any warning.
                File.WriteAllBytes(fullPath, evidenceData);
                Log.Verbose("Successfully saved {EvidenceSize} bytes of EpSC bootlog evidence to: {FullPath}", evidenceData.Length, fullPath);
            }
            catch (Exception ex)
            {
                // Every failure here is reported as a retrieval failure, even though the operation
                // is a write.
                throw EpscBootlogEvidenceValidationException.EvidenceRetrievalFailed(ex.Message);
            }
        }

        /// <summary>
        /// Parses raw evidence data and performs comprehensive validation.
        /// </summary>
        /// <param name="rawEvidenceData">Raw evidence data bytes.</param>
        /// <returns>Parsed EpSC evidence with validation results.</returns>
        private static ParsedEpscBootlogEvidence ParseEvidenceData(byte[] rawEvidenceData)
        {
            Log.Verbose("Starting to parse {ByteCount} bytes of EpSC evidence data", rawEvidenceData.Length);

            // Check minimum size requirement for EpSC evidence (V1 = 645 bytes)
            var parsedEvidence = ParseEvidenceBytesWithSizeValidation(rawEvidenceData);

            // ESC Evidence Sanity Checks
            EpscBootlogEvidenceSanityChecker.ValidateParsedEvidence(parsedEvidence);

            Log.Verbose("Successfully parsed EpSC evidence with version {Version}", parsedEvidence.Version);
            return parsedEvidence;
        }

        /// <summary>
        /// Parses raw evidence bytes in a generic way according to the EpSC evidence structure.
        /// </summary>
        /// <param name="evidenceBytes">The raw evidence byte array.</param>
        /// <returns>Parsed EpSC bootlog evidence, or null if the data is missing or too short.</returns>
        public static ParsedEpscBootlogEvidence ParseEvidenceBytes(byte[] evidenceBytes)
        {
            // This public entry point returns null instead of throwing, so callers outside this
            // service must check for null.
            if (evidenceBytes == null || evidenceBytes.Length < EpscCertificateConstants.StandardEvidenceSize)
            {
                return null;
            }

            // Create ECR Data objects with byte arrays
            var ecr0Raw = ExtractBytes(evidenceBytes, 1, 152);
            var ecr1Raw = ExtractBytes(evidenceBytes, 153, 452);

            // Process UUID bytes
            var uuidRaw = ExtractBytes(evidenceBytes, 533, 548);
            var uuidString = ConvertUuidBytesToString(uuidRaw);

            return new ParsedEpscBootlogEvidence
            {
                Version = evidenceBytes[0],
                Ecr0 = ParseEcr0Data(ecr0Raw),
                Ecr1 = ParseEcr1Data(ecr1Raw),
                Nonce = ExtractBytes(evidenceBytes, 453, 484),
                AttestationCertDigest = ExtractBytes(evidenceBytes, 485, 532),
                Uuid = uuidString,
                Signature = ExtractBytes(evidenceBytes, 549, 644),
                SignedData = ExtractBytes(evidenceBytes, 0, 548),
                RawData = evidenceBytes
            };
        }

        /// <summary>
        /// Parses evidence bytes with size validation for version-specific requirements.
        /// </summary>
        /// <param name="evidenceBytes">Raw evidence bytes to parse.</param>
        /// <returns>Parsed EpSC bootlog evidence.</returns>
        /// <exception cref="EpscBootlogEvidenceValidationException">Thrown when evidence size is insufficient.</exception>
        private static ParsedEpscBootlogEvidence ParseEvidenceBytesWithSizeValidation(byte[] evidenceBytes)
        {
            // The length is checked here as well, so a short buffer throws a descriptive error
            // instead of getting null from ParseEvidenceBytes.
            if (evidenceBytes == null || evidenceBytes.Length < EpscCertificateConstants.StandardEvidenceSize)
            {
                throw EpscBootlogEvidenceValidationException.DataProcessingFailed("EpSC Evidence structure less than 645 bytes - Unable to parse");
            }

            return ParseEvidenceBytes(evidenceBytes) ?? throw EpscBootlogEvidenceValidationException.DataProcessingFailed("Failed to parse EpSC evidence - parser returned null");
        }

        /// <summary>
        /// Parses ECR0 data from raw bytes.
        /// </summary>
        /// <param name="ecr0Raw">Raw ECR0 data bytes.</param>
        /// <returns>Parsed EpscEcr0Data object.</returns>
        private static EpscEcr0Data ParseEcr0Data(byte[] ecr0Raw)
        {
            // Offsets here are relative to the 152-byte ECR0 slice; the section's own tag and size
            // bytes are stored but not checked against this layout.
            return new EpscEcr0Data
            {
                Tag = ExtractBytes(ecr0Raw, 0, 3),
                Size = ExtractBytes(ecr0Raw, 4, 5),
                Version = ecr0Raw[6],
                Lifecycle = ecr0Raw[7],
                RomHash = ExtractBytes(ecr0Raw, 8, 71),
                L0Hash = ExtractBytes(ecr0Raw, 72, 135),
                Acr0Tag = ExtractBytes(ecr0Raw, 136, 139),
                Acr0Size = ExtractBytes(ecr0Raw, 140, 141),
                Acr0Version = ecr0Raw[142],
                Acr0JtagEnable1 = ecr0Raw[143],
                Acr0JtagEnable2 = ecr0Raw[144],
                Acr0UdsWrProtect = ecr0Raw[145],
                Acr0UdvWrProtect = ecr0Raw[146],
                Acr0L0Bypass = ecr0Raw[147],
                Acr0UdsValid = ecr0Raw[148],
                Acr0UdvValid = ecr0Raw[149],
                Acr0L0HmacValid = ecr0Raw[150],
                Acr0TestInterface = ecr0Raw[151]
            };
        }

        /// <summary>
        /// Parses ECR1 data from raw bytes.
        /// </summary>
        /// <param name="ecr1Raw">Raw ECR1 data bytes.</param>
        /// <returns>Parsed EpscEcr1Data object.</returns>
        private static EpscEcr1Data ParseEcr1Data(byte[] ecr1Raw)
        {
            // Offsets are relative to the 300-byte ECR1 slice; each hash field is 48 bytes, which
            // is the size of a SHA-384 digest.
            return new EpscEcr1Data
            {
                Tag = ExtractBytes(ecr1Raw, 0, 3),
                Size = ExtractBytes(ecr1Raw, 4, 5),
                Version = ecr1Raw[6],
                AuthConfig = ecr1Raw[7],
                HeaderVersion = ecr1Raw[8],
                Reserved = ExtractBytes(ecr1Raw, 9, 11),
                DevIdCertHash = ExtractBytes(ecr1Raw, 12, 59),
                L1Hash = ExtractBytes(ecr1Raw, 60, 107),
                RsaPubKey1Hash = ExtractBytes(ecr1Raw, 108, 155),
                RsaPubKey2Hash = ExtractBytes(ecr1Raw, 156, 203),
                HssPubKey1Hash = ExtractBytes(ecr1Raw, 204, 251),
                HssPubKey2Hash = ExtractBytes(ecr1Raw, 252, 299)
            };
        }

        /// <summary>
        /// Extracts a byte array from the source array between the specified indices.
        /// </summary>
        /// <param name="source">The source byte array.</param>
        /// <param name="startIndex">The starting index (inclusive).</param>
        /// <param name="endIndex">The ending index (inclusive).</param>
        /// <returns>The extracted byte array.</returns>
        private static byte[] ExtractBytes(byte[] source, int startIndex, int endIndex)
        {
            // An out-of-range request returns an empty array instead of throwing, so a layout
            // mistake shows up later as empty fields rather than an exception here.
            if (source == null || startIndex < 0 || endIndex >= source.Length || startIndex > endIndex)
                return Array.Empty<byte>();

            // Both ends are inclusive, so for example 453–484 gives 32 bytes.
            var length = endIndex - startIndex + 1;
            var result = new byte[length];
            Array.Copy(source, startIndex, result, 0, length);
            return result;
        }

        /// <summary>
        /// Converts UUID bytes to a formatted UUID string.
        /// </summary>
        /// <param name="uuidBytes">UUID bytes in little-endian format.</param>
        /// <returns>Formatted UUID string or empty string if conversion fails.</returns>
        private static string ConvertUuidBytesToString(byte[] uuidBytes)
        {
            if (uuidBytes == null || uuidBytes.Length < 16)
                return string.Empty;

            try
            {
                // The Guid(byte[]) constructor reads the first three fields little-endian, so the
                // text differs from a plain hex dump of the same bytes.
                var guid = new Guid(uuidBytes);
                return guid.ToString().ToUpperInvariant();
            }
            catch
            {
                // The fallback writes 32 hex digits with no dashes, so callers can get either of
                // two string formats.
                return BitConverter.ToString(uuidBytes).Replace("-", "").ToUpperInvariant();
            }
        }
    }
}
