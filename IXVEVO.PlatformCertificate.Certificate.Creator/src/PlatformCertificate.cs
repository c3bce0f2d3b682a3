/*
 * Assembles a platform attribute certificate. The device component model becomes the platform
 * configuration, and RAM details are added from raw SMBIOS data. The feature byte, UUID, board ID,
 * BIOS version and security flags come from a BCU text report, and a digest of the EpSC device ID
 * certificate is added when the EpSC check passes. The result goes to PlatformCertificateBuilder
 * with the EK certificate, issuer and serial number. Parsed BCU values live in static fields that
 * the later steps read, so parsing must come before the EpSC check and the build, and the whole
 * sequence runs under one static lock.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC;
using IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models;
using IXVEVO.PlatformCertificate.Certificate.Creator.Logging;
using IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;
using IXVEVO.PlatformCertificate.Certificate.Creator.Builder;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.TbbSecurityAssertion;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Certificate.Creator
{
    /// <summary>
    /// Platform Certificate Generator
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PlatformCertificate : IPlatformCertificate
    {
        /// <summary>
        /// Written by AddInformationFromBcuString and read later in the same call by
        /// EpscHelper.CheckEpsc and the builder. Because these are static, every instance shares
        /// them, which is why generation is serialized on _generateLock.
        /// </summary>
        private static string _systemBoardId = "";
        private static string _systemBiosVersion = "";
        private static bool _isRtmTypeHybrid = false;
        private static bool _hasPhysicalTamperProtection = false;
        private static bool _hasPhysicalTamperDetection = false;
        private static bool _hasExternalDmaSupport = false;
        private static bool _isProductionMode = false;
        private static bool _isDevLabMode = false;
        private static readonly object _generateLock = new object();
        private readonly ILoggerAdapter _logger;

        /// <summary>
        /// Default Initializer for PlatformCertificate
        /// </summary>
        public PlatformCertificate(ILoggerAdapter? logger = null)
        {
            // Without a logger, messages go to NullLoggerAdapter.Instance, so the rest of the
            // class never checks the logger for null.
            _logger = logger ?? NullLoggerAdapter.Instance;
        }

        /// <summary>
        /// Generate the base Platform Certificate
        /// </summary>
        /// <param name="deviceComponents">list of components to include in the platform certificate</param>
        /// <param name="ekCert">Endorsement Key certificate</param>
        /// <param name="caIssuer">Certificate Authority Issuer name</param>
        /// <param name="certificateSerialNo">certificate serial number as a string</param>
        /// <param name="bcuString">bcu.txt after being read as string</param>
        /// <param name="includeRimUrl">Include RIM Url Attribute in Platform Configuration property</param>
        /// <param name="epscFiles">Epsc struct containing epsc_devid, epsc_ecrbootlog, and epsc_evidence</param>
        /// <param name="isProdEnv">Boolean providing insight if the environment is a prod or dev environment</param>
        /// <param name="smbiosData">Raw SMBIOS data from Windows Management Instrument</param>
        /// <returns>X509V2AttributeCertificate</returns>
        public X509V2AttributeCertificate GenerateBaseCertificate(DeviceComponent deviceComponents, X509Certificate2 ekCert,
            string caIssuer, string certificateSerialNo, string bcuString, bool includeRimUrl,
            EpscFiles epscFiles, bool isProdEnv, byte[]? smbiosData)
        {
            // Held for the whole build so another thread cannot overwrite the static flags, board
            // ID or BIOS version between parsing the BCU report and reading them below.
            lock (_generateLock)
            {
                var platformConfig = PlatformConfigurationAttribute.FromDeviceComponent(deviceComponents);
                platformConfig.AddRamInformationFromSmbios(smbiosData);
                // Must run before the EpSC step and the builder call, because both read the static
                // values that this parse sets.
                AddInformationFromBcuString(platformConfig, bcuString);
                AddInformationFromEpSC(platformConfig, epscFiles, isProdEnv, _logger);
                // The tamper, DMA and hybrid flags from the BCU parse become the TBB security
                // assertion, and the board ID and BIOS version go in beside the configuration; the
                // device's platform entry supplies the extensions.
                return PlatformCertificateBuilder.CreateInstance(certificateSerialNo, ekCert, caIssuer)
                    .AddAttributes(platformConfig,
                        new TbbSecurityAssertionValues(_isRtmTypeHybrid, _hasPhysicalTamperProtection,
                            _hasPhysicalTamperDetection, _hasExternalDmaSupport), 
                            includeRimUrl, _systemBoardId, _systemBiosVersion)
                    .AddExtensions(deviceComponents.Platform)
                    .Generate();
            }
        }

        private static void AddInformationFromEpSC(PlatformConfigurationAttribute platformConfig, EpscFiles epscFiles, bool isProdEnv, ILoggerAdapter logger)
        {
            // EpSC data is all or nothing: a zero-length boot log, device ID or evidence array
            // skips the whole step, logged at Information level rather than as an error.
            var filesIsEmpty = epscFiles.EcrBootlog.Length == 0 || epscFiles.EpscDevId.Length == 0 || epscFiles.EpcsEvidence.Length == 0;

            if (filesIsEmpty)
            {
                logger.Information("EpSC files not found. Not adding EpSC information into Platform Certificate");
                return;
            }

            // The check uses the production and lab mode flags and the BIOS version parsed from
            // the BCU report, together with isProdEnv; only a true result adds the digest.
            var isEpScIntegrityValid = EpscHelper.CheckEpsc(epscFiles, _isProductionMode, _isDevLabMode, _systemBiosVersion, isProdEnv, logger);

            //Hash EpSC_DEVID and add it to properties
            if (isEpScIntegrityValid)
            {
                // Lowercase hex of the SHA-384 over the raw DEVID bytes, so always 96 characters.
                var hashDevidCert = Helper.ComputeSha384HashString(epscFiles.EpscDevId);
                platformConfig.PlatformProperties.Add(new Properties("SHA384 Digest: EpSC Device ID Cert",
                    hashDevidCert));
            }
        }

        private void AddInformationFromBcuString(PlatformConfigurationAttribute platformConfig, string bcuString)
        {
            // These stay empty when their heading is missing; an empty feature byte is still added
            // as a property.
            var featureByte = string.Empty;
            var uuid = string.Empty;
            var imei = string.Empty;

            // The SureStart mode flags and the tamper, DMA and hybrid flags are reset here
            // before each report is read.
            _isProductionMode = false;
            _isDevLabMode = false;
            _isRtmTypeHybrid = false;
            _hasPhysicalTamperProtection = false;
            _hasPhysicalTamperDetection = false;
            _hasExternalDmaSupport = false;
            using (var stringReader = new StringReader(bcuString))
            {

                // Each isX flag means the previous line was a heading, so the current line is
                // taken as its value and the flag is cleared. The flags are tested before the
                // heading switch, so a value line is never read as a heading.
                bool isFeatureByte = false, isUuid = false, isImei = false, isBiosVersion = false, isIdMotherboard = false,
                    isProductMode = false, isDevLabMode = false;
                while (true)
                {
                    // Lines are trimmed before matching, and ReadLine returns null at the end of
                    // the string, which ends the loop.
                    var line = stringReader.ReadLine()?.Trim();
                    if (line == null) { break; }

                    if (isFeatureByte)
                    {
                        featureByte = line;
                        isFeatureByte = false;
                    }
                    else if (isUuid)
                    {
                        uuid = line;
                        isUuid = false;
                    }
                    else if (isImei)
                    {
                        imei = line;
                        isImei = false;
                    }
                    else if (isBiosVersion)
                    {
                        _systemBiosVersion = line; //Static field that is accessed now if the EPSC individual file is read
                        isBiosVersion = false;
                    }
                    else if (isIdMotherboard)
                    {
                        _systemBoardId = line;//Static field that is accessed now if the EPSC individual file is read
                        isIdMotherboard = false;
                    }
                    else if (isProductMode)
                    {
                        // The helper returns the line's enable state and sets the flag back to
                        // false only when the line contains '*', so the scan runs through the
                        // option lines until it reaches the starred one. Example: after the
                        // heading, 'Disable' gives false and keeps looking, then '*Enable' gives
                        // true and stops.
                        _isProductionMode = Helper.CheckForBcuEnableStatus(line, out isProductMode);
                    }
                    else if (isDevLabMode)
                    {
                        _isDevLabMode = Helper.CheckForBcuEnableStatus(line, out isDevLabMode);
                    }
                    else
                    {
                        // Headings match case-insensitively. Seven of them only arm a read of the
                        // next line; the others set their static flag just by appearing, without
                        // reading any value, and unlisted lines are ignored.
                        switch (line.ToLowerInvariant())
                        {
                            case "feature byte":
                                isFeatureByte = true;
                                break;
                            case "universally unique identifier (uuid)":
                                isUuid = true;
                                break;
                            case "iot imei":
                                isImei = true;
                                break;
                            case "system bios version":
                                isBiosVersion = true;
                                break;
                            case "system board id":
                                isIdMotherboard = true;
                                break;
                            case "drtm/smm protection" or "trusted execution technology (txt)":
                                _isRtmTypeHybrid = true;
                                break;
                            case "cover lock":
                                _hasPhysicalTamperProtection = true;
                                break;
                            case "cover removal sensor":
                                _hasPhysicalTamperDetection = true;
                                break;
                            case "dma protection":
                                _hasExternalDmaSupport = true;
                                break;
                            case "surestart development (lab) mode":
                                isDevLabMode = true;
                                break;
                            case "surestart production mode":
                                isProductMode = true;
                                break;
                        }
                    }
                }
            }

            // A hyphenated UUID is parsed as text. Otherwise the hex becomes bytes, and new
            // Guid(byte[]) reads the first three groups little-endian, so
            // 00112233445566778899AABBCCDDEEFF becomes 33221100-5544-7766-8899-AABBCCDDEEFF. That
            // constructor needs exactly 16 bytes, so a report with no UUID value throws here.
            var uuidGuid = uuid.Contains('-') ? Guid.Parse(uuid) : new Guid(Helper.StringToByteArray(uuid));

            platformConfig.PlatformProperties.Add(new Properties("Feature Byte", featureByte));
            // Stored in the hyphenated D format in upper case.
            platformConfig.PlatformProperties.Add(new Properties("UUID", uuidGuid.ToString("D").ToUpper()));

            // A true result means a WWAN component had no IMEI to pair with; the error is logged
            // and the method returns normally.
            if (platformConfig.ApplyWwanIdentity(imei))
            {
                _logger.Error("WWAN component detected but no IMEI was found in the BCU report. The component was omitted from the Platform Certificate.");
            }
        }
    }
}
