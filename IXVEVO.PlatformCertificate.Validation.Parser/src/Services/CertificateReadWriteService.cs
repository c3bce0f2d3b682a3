/*
 * Loads, inspects and installs TCG platform attribute certificates and the X.509 certificates that
 * come with them. A platform certificate can come from four places: a local file, directory or zip
 * whose entry is named after this machine's WMI serial number; an OSS service that returns a
 * base64 zip package; an EFI System Partition folder; or a firmware variable. On the device, the
 * partition is tried before the variable. Installing first reads both device copies and keeps only
 * those whose holder matches this device's endorsement key. It then picks the latest NotBefore
 * among those copies and the supplied certificate, and writes that winner wherever a copy is
 * missing, mismatched or older. Firmware-variable reads and writes run inside ManagePrivileges,
 * and the TPM and endorsement services are created only on the first holder check. The other
 * methods extract key identifiers, subject alternative names, platform properties and CRL URLs
 * from parsed certificates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using IXVEVO.PlatformCertificate.Commons.Models;
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.NativeMethods.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Constants;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Constants;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Utilities;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;
using Serilog;
using DerSequence = Org.BouncyCastle.Asn1.DerSequence;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using X509Extension = System.Security.Cryptography.X509Certificates.X509Extension;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Services
{
    public class CertificateReadWriteService : ICertificateReadWriteService
    {
        /// <summary>
        /// GUID passed with VariableName to every firmware-variable read and write here; reads and
        /// writes use this same pair, so changing either one makes certificates already stored
        /// there unreachable by reads.
        /// </summary>
        private const string UefiSystemGuid = "{B44ED025-A047-4312-9E62-A1C3ACC8684D}";
        private const string VariableName = "HpPlatformCertificateBase";
        /// <summary>
        /// Starting buffer for the local UEFI read and also the growth step: each
        /// insufficient-buffer retry adds this many bytes to the buffer.
        /// </summary>
        private const uint DefaultCertSize = 3072;
        /// <summary>
        /// Pattern used for every timestamp this class logs and for the validity strings stored in
        /// PlatformCertificateValidity.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";
        /// <summary>
        /// Shown in the installation summary log for a location that had no readable certificate.
        /// </summary>
        private const string NotFound = "Not found";
        private readonly IWmiService<Win32ComputerSystemProduct> _win32ComputerSystemProductService;
        private readonly IWmiService<ICollection<MicrosoftPartition>> _microsoftPartitionService;
        private readonly IFileWrapperService _fileWrapperService;
        private readonly IKernelWrapperService _kernelWrapperService;

        /// <summary>
        /// Resolved instance, filled on first access through the EndorsementCertificateService
        /// property; the _injected field beside it keeps the constructor argument, which may be
        /// null.
        /// </summary>
        private IEndorsementCertificateService _endorsementCertificateService;
        private readonly IEndorsementCertificateService _injectedEndorsementCertificateService;
        /// <summary>
        /// Resolved TPM service, filled on first access through the TpmService property from the
        /// injected instance or a new default.
        /// </summary>
        private ITpmService _tpmService;
        private readonly ITpmService _injectedTpmService;

        private readonly IOssIntegrationService _ossIntegrationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateReadWriteService"/> class.
        /// </summary>
        public CertificateReadWriteService(
            IWmiService<Win32ComputerSystemProduct> win32ComputerSystemProductService = null,
            IWmiService<ICollection<MicrosoftPartition>> microsoftPartitionService = null,
            IFileWrapperService fileWrapperService = null,
            IKernelWrapperService kernelWrapperService = null,
            IEndorsementCertificateService endorsementCertificateService = null,
            ITpmService tpmService = null,
            IOssIntegrationService ossIntegrationService = null)
        {
            // Every collaborator can be injected through the optional parameters, and any left
            // null gets a default here, except the TPM and endorsement services, which are
            // resolved later on first use.
            _win32ComputerSystemProductService = win32ComputerSystemProductService ?? new Win32ComputerSystemProductService();
            _microsoftPartitionService = microsoftPartitionService ?? new MicrosoftPartitionService();
            _fileWrapperService = fileWrapperService ?? new FileWrapperService();
            _kernelWrapperService = kernelWrapperService ?? new KernelWrapperService();
            _injectedEndorsementCertificateService = endorsementCertificateService;
            _injectedTpmService = tpmService;
            // With no service passed, one comes from OssIntegrationServiceFactory;
            // LoadPlatformCertificate still refuses the OSS path when this field ends up null.
            _ossIntegrationService = ossIntegrationService ?? CreateOssIntegrationService();
        }

        private ITpmService TpmService
        {
            get
            {
                // Creation waits for the first access, so loading paths that never check a
                // certificate holder (file, directory, zip, OSS) never construct a TPM service.
                if (_tpmService == null)
                {
                    ITpmService resolvedTpmService = _injectedTpmService ?? new IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services.TpmService();
                    _tpmService = resolvedTpmService;
                }

                return _tpmService;
            }
        }

        private IEndorsementCertificateService EndorsementCertificateService
        {
            get
            {
                if (_endorsementCertificateService == null)
                {
                    // The default endorsement service is built on TpmService, so resolving it also
                    // resolves the TPM service; an injected endorsement service leaves TpmService
                    // unresolved.
                    IEndorsementCertificateService resolvedEndorsementCertificateService = _injectedEndorsementCertificateService ?? new IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services.EndorsementCertificateService(TpmService);
                    _endorsementCertificateService = resolvedEndorsementCertificateService;
                }

                return _endorsementCertificateService;
            }
        }

        private static IOssIntegrationService CreateOssIntegrationService()
        {
            return OssIntegrationServiceFactory.GetInstance();
        }

        /// <inheritdoc />
        public void DeleteCertificate(string location)
        {
            // Goes straight to System.IO.File; File.Delete does not throw when the file is already
            // absent.
            File.Delete(location);
        }

        /// <inheritdoc />
        public string GetAuthorityKeyIdentifier(X509Certificate2 x509Certificate2)
        {
            // Raw DER of the extension value; a null certificate or an absent extension gives
            // null, and the method then returns an empty string instead of throwing.
            byte[] rawData = GetExtensionRawData(x509Certificate2, IXVEVO.PlatformCertificate.TCG.Commons.Constant.OidUtility.AuthorityKeyIdentifierId);

            if (rawData == null)
            {
                return string.Empty;
            }

            try
            {
                // The key identifier is optional inside AuthorityKeyIdentifier, so null bytes are
                // possible. Output is lowercase hex without separators: bytes 0xAB 0x01 give
                // "ab01", unlike the X509ExtensionBase overload, which returns "AB-01".
                byte[] bytes = AuthorityKeyIdentifier.GetInstance(new Asn1InputStream(rawData).ReadObject()).GetKeyIdentifier();
                return bytes == null ? string.Empty : BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
            }
            catch (Exception ex)
            {
                Log.Debug("No authority key identifier found. | Reason: {Message}", ex.Message);
            }

            return string.Empty;
        }

        /// <inheritdoc />
        public string GetAuthorityKeyIdentifier(X509ExtensionBase x509ExtensionBase)
        {
            try
            {
                // GetExtensionValue returns the wrapping octet string and GetOctets unwraps it to
                // the inner structure. Any failure, including a missing extension, is logged at
                // debug level and yields null; the result keeps BitConverter's uppercase dashed
                // form.
                return BitConverter.ToString(AuthorityKeyIdentifier.GetInstance(new Asn1InputStream(x509ExtensionBase.GetExtensionValue(new DerObjectIdentifier(IXVEVO.PlatformCertificate.TCG.Commons.Constant.OidUtility.AuthorityKeyIdentifierId)).GetOctets()).ReadObject()).GetKeyIdentifier());
            }
            catch (Exception ex)
            {
                Log.Debug("No authority key identifier found. | Reason: {Message}", ex.Message);
            }

            return null;
        }

        /// <inheritdoc />
        public string GetAuthorityKeyIdentifier(X509Extension x509Extension)
        {
            try
            {
                // X509Extension.RawData already holds the inner value, so no octet-string unwrap
                // is needed; a null extension fails inside the try and ends with null.
                return BitConverter.ToString(AuthorityKeyIdentifier.GetInstance(new Asn1InputStream(x509Extension?.RawData).ReadObject()).GetKeyIdentifier());
            }
            catch (Exception ex)
            {
                Log.Debug("No authority key identifier found. | {Message}", ex.Message);
            }

            return null;
        }

        /// <inheritdoc />
        public Dictionary<DerObjectIdentifier, string> GetSubjectAlternativeName(X509ExtensionBase x509ExtensionBase)
        {
            // First throws InvalidOperationException when the SAN OID is not among the
            // non-critical extensions, so a certificate with no SAN, or with SAN marked critical,
            // throws here.
            string targetOid = x509ExtensionBase.GetNonCriticalExtensionOids().First(x => string.Equals(x, IXVEVO.PlatformCertificate.TCG.Commons.Constant.OidUtility.SubjectAlternativeName, StringComparison.Ordinal));

            // The extension value is unwrapped from its octet string and handed to
            // SubjectAlternativeNameUtility, which builds the OID-to-text map read by
            // CreatePlatformCertificateSystemData.
            return ProcessSubjectAlternativeName(new Asn1InputStream(x509ExtensionBase.GetExtensionValue(new DerObjectIdentifier(targetOid)).GetOctets()).ReadObject());
        }

        /// <inheritdoc />
        public ICollection<Properties> GetPlatformCertificateProperties(X509Attribute[] x509Attributes)
        {
            Collection<Properties> properties = new Collection<Properties>();
            // Only the platform configuration V2 attribute is read, and First throws when it is
            // missing. Each of its values may yield several properties.
            foreach (Asn1Encodable attribute in x509Attributes.First(x => x.Oid.Equals(TcgObjectIdentifiers.TcgAtPlatformConfigurationV2.Id, StringComparison.Ordinal)).GetValues())
            {
                foreach (Properties property in PropertyUtility.ExtractProperties(attribute))
                {
                    // Duplicates are judged by the Properties type's own equality; the first
                    // occurrence is kept and later ones are only logged.
                    if (properties.Contains(property))
                    {
                        Log.Warning("Excluding duplicate key, {PropertyName}, with value, {PropertyValue}", property.PropertyName, property.PropertyValue);
                    }
                    else
                    {
                        properties.Add(property);
                    }
                }
            }

            return properties;
        }

        /// <inheritdoc />
        public string GetSubjectKeyIdentifier(X509ExtensionBase x509ExtensionBase)
        {
            // Unlike the X509Certificate2 overload, this one has no catch: a missing extension or
            // a parse failure propagates to the caller. The output is uppercase hex with dashes.
            return BitConverter.ToString(SubjectKeyIdentifier.GetInstance(new Asn1InputStream(x509ExtensionBase.GetExtensionValue(new DerObjectIdentifier(IXVEVO.PlatformCertificate.TCG.Commons.Constant.OidUtility.SubjectKeyIdentifierId)).GetOctets()).ReadObject()).GetKeyIdentifier());
        }

        /// <inheritdoc />
        public string GetSubjectKeyIdentifier(X509Certificate2 x509Certificate2)
        {
            byte[] rawData = GetExtensionRawData(x509Certificate2, IXVEVO.PlatformCertificate.TCG.Commons.Constant.OidUtility.SubjectKeyIdentifierId);

            if (rawData == null)
            {
                return string.Empty;
            }

            try
            {
                // Same lowercase, dash-free format as the X509Certificate2 authority key
                // identifier overload, so the two results can be compared directly as strings.
                byte[] bytes = SubjectKeyIdentifier.GetInstance(new Asn1InputStream(rawData).ReadObject()).GetKeyIdentifier();
                return bytes == null ? string.Empty : BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
            }
            catch (Exception ex)
            {
                Log.Debug("No subject key identifier found. | Reason: {Message}", ex.Message);
            }

            return string.Empty;
        }

        /// <inheritdoc />
        public byte[] GetExtensionRawData(X509Certificate2 x509Certificate2, string oid)
        {
            if (x509Certificate2 == null)
            {
                Log.Warning("No certificate provided when searching for {Oid} value", oid);
                return null;
            }

            // Compares the dotted OID string exactly, and the first matching extension wins.
            // RawData is the extension value without the outer octet-string wrapper.
            X509Extension targetX509Extension = x509Certificate2.Extensions.Cast<X509Extension>().FirstOrDefault(c => c.Oid?.Value == oid);

            if (targetX509Extension == null)
            {
                Log.Debug("No extension value for {Oid} from certificate with subject {Subject}", oid, x509Certificate2.Subject);
                return null;
            }

            return targetX509Extension.RawData;
        }

        /// <inheritdoc />
        public X509Certificate2 Load(string certificate)
        {
            try
            {
                // Reads through the file wrapper and parses as a regular X.509 certificate; any
                // read or parse error becomes a CertificateParserException carrying the path and
                // the original exception.
                return new X509Certificate2(_fileWrapperService.ReadAllBytes(certificate));
            }
            catch (Exception ex)
            {
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to load {certificate}. Reason: {ex.Message}").ToString(), ex);
            }
        }

        /// <inheritdoc />
        public ICollection<X509Certificate2> Load(IEnumerable<string> certificates)
        {
            Collection<X509Certificate2> loadedCertificates = new Collection<X509Certificate2>();

            // Stops at the first certificate that fails to load, and nothing loaded before it is
            // returned in that case.
            foreach (string certificate in certificates)
            {
                loadedCertificates.Add(Load(certificate));
            }

            return loadedCertificates;
        }

        /// <inheritdoc />
        public LoadedCertificateData LoadPlatformCertificate(
            string filename,
            bool useLocalPlatformCertificate = false,
            bool useOssIntegration = false,
            string ossUrl = null,
            string ossClientId = null,
            string ossClientSecret = null)
        {
            // Mode selection: with neither flag, the path is loaded as a file, directory or zip;
            // useOssIntegration wins over useLocalPlatformCertificate when both are set; otherwise
            // the device copies are read.
            if (!useLocalPlatformCertificate && !useOssIntegration)
            {
                return LoadCertificate(filename);
            }

            if (useOssIntegration)
            {
                if (_ossIntegrationService == null)
                {
                    throw new CertificateParserException(
                        new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), "OSS Integration Service not available.").ToString());
                }

                // Only a null result reaches the throw below; authentication, device-data, OSS API
                // and argument failures surface with their own exception types.
                LoadedCertificateData ossLoadedCertificateData = LoadPlatformCertificateFromOss(ossUrl, ossClientId, ossClientSecret);
                if (ossLoadedCertificateData != null)
                {
                    return ossLoadedCertificateData;
                }

                throw new CertificateParserException(
                    new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), "Failed to download platform certificate from OSS API.").ToString());
            }

            // ESP is tried first. An absent file returns null and falls through to the UEFI
            // variable, but a file that fails to parse throws out of this method, so the variable
            // is not tried.
            LoadedCertificateData espLoadedCertificateData = LoadPlatformCertificateFromEsp();
            if (espLoadedCertificateData != null)
            {
                // IsPrecheckOfCertificateValid throws a CryptographicException on a holder
                // mismatch instead of returning false, so that exception is what callers see, not
                // the one below.
                if (!IsPrecheckOfCertificateValid(espLoadedCertificateData.Certificate))
                {
                    throw new CertificateParserException(
                        new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.FailedPreCheckValidation), "Pre-check validation failed for platform certificate loaded from ESP (EFI System Partition).").ToString());
                }

                Log.Information("Loaded certificate from ESP (EFI System Partition).");
                return espLoadedCertificateData;
            }

            Log.Warning("Failed to load certificate from ESP (EFI System Partition).");

            // Starts with a 3072-byte buffer, which GetPlatCertFromUefiVariable grows as needed; a
            // stored value that fails to parse throws from here.
            LoadedCertificateData uefiLoadedCertificateData = GetPlatCertFromUefiVariable(DefaultCertSize);
            if (uefiLoadedCertificateData != null)
            {
                if (!IsPrecheckOfCertificateValid(uefiLoadedCertificateData.Certificate))
                {
                    throw new CertificateParserException(
                        new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.FailedPreCheckValidation), "Pre-check validation failed for platform certificate loaded from UEFI variable.").ToString());
                }

                Log.Information("Loaded certificate from UEFI variable.");
                return uefiLoadedCertificateData;
            }

            Log.Warning("Failed to load certificate from UEFI variable.");

            throw new CertificateParserException(
                new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), "Failed to load certificate from both EFI partition and UEFI variable.").ToString());
        }

        /// <inheritdoc />
        public X509Certificate LoadCertificateAuthority(string filename)
        {
            try
            {
                // Parses with BouncyCastle rather than X509Certificate2 and reads through
                // System.IO.File directly; any failure is wrapped with the filename.
                return new X509Certificate(File.ReadAllBytes(filename));
            }
            catch (Exception ex)
            {
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to load {filename}. Reason: {ex.Message}").ToString(), ex);
            }
        }

        /// <inheritdoc />
        public X509Certificate LoadCertificateAuthorityFromBase64(string base64Certificate)
        {
            try
            {
                // Invalid base64 throws FormatException, which is wrapped the same way as a parse
                // failure.
                return new X509Certificate(Convert.FromBase64String(base64Certificate));
            }
            catch (Exception ex)
            {
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to load certificate from base64 string. Reason: {ex.Message}").ToString(), ex);
            }
        }

        /// <summary>
        /// Writes the platform certificate to the EFI System partition and the UEFI variable.
        /// </summary>
        /// <param name="loadedCertificateData">The <see cref="LoadedCertificateData"/> object for the platform certificate bytes to install.</param>
        /// <returns>TRUE if the certificate installation was successful.</returns>
        public bool InstallPlatformCertificate(LoadedCertificateData loadedCertificateData)
        {
            try
            {
                // GetBytes supplies the exact bytes to write, while the parsed Certificate is used
                // only for comparison, timestamps and logging.
                byte[] bytesToInstall = loadedCertificateData.GetBytes();
                return InstallPlatformCertificateCore(loadedCertificateData.Certificate, bytesToInstall);
            }
            catch (Exception ex)
            {
                // Any exception raised while comparing or installing is wrapped with the source
                // filename; write failures themselves come back as false rather than being thrown.
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to install platform certificate from {loadedCertificateData.Filename}. Reason: {ex.Message}").ToString(), ex);
            }
        }

        /// <inheritdoc />
        public PlatformCertificateData CreatePlatformCertificateData(X509V2AttributeCertificate platformCertificate)
        {
            // Null input yields null. Building the system data needs both the SAN extension and
            // the platform configuration V2 attribute, and throws if either one is missing.
            return platformCertificate != null
                ? new PlatformCertificateData(
                    CreatePlatformCertificateSystemData(platformCertificate, platformCertificate.GetAttributes()),
                    new PlatformCertificateValidity(platformCertificate.NotBefore.ToString(DateTimeFormat), platformCertificate.NotAfter.ToString(DateTimeFormat)),
                    new PlatformCertificateGeneralData(platformCertificate))
                : null;
        }

        /// <inheritdoc />
        public bool IsPrecheckOfCertificateValid(X509V2AttributeCertificate platformCertificate)
        {
            // The holder must match this device's endorsement key data, as judged by the
            // endorsement service; a mismatch throws, so this method never returns false.
            if (!EndorsementCertificateService.IsCertificateHolderFromDevice(platformCertificate.Holder))
            {
                throw new CryptographicException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.FailedPreCheckValidation), "Invalid Platform Certificate - Certificate holder data (EK) does not match the data on the local device.").ToString());
            }

            Log.Verbose("Successfully validated platform certificate EK");
            return true;
        }

        public List<string> GetCrlDistributionPoints(X509ExtensionBase x509ExtensionBase)
        {
            try
            {
                // GetExtension returns null when the certificate has no CRL distribution points
                // extension, which gives an empty list.
                var cdpExtension = x509ExtensionBase.GetExtension(new DerObjectIdentifier(IXVEVO.PlatformCertificate.TCG.Commons.Constant.OidUtility.CrlDistributionPointsId));
                if (cdpExtension == null)
                {
                    Log.Warning("No CRL Distribution Points extension found");
                    return new List<string>();
                }

                // FromExtensionValue strips the octet-string wrapper; any value other than a DER
                // sequence falls through to the empty list.
                Asn1Encodable extensionValue = Org.BouncyCastle.X509.Extension.X509ExtensionUtilities.FromExtensionValue(cdpExtension.Value);
                if (extensionValue is DerSequence sequence)
                {
                    return ProcessDistributionPoints(sequence);
                }
            }
            catch (Exception ex)
            {
                Log.Warning("Error extracting URLs from CRL distribution points: {ErrorMessage}", ex.Message);
            }

            return new List<string>();
        }

        private static List<string> ProcessDistributionPoints(DerSequence sequence)
        {
            var crlUrls = new List<string>();

            // Process each distribution point in the sequence
            for (var i = 0; i < sequence.Count; i++)
            {
                // A malformed entry makes GetInstance throw; the exception reaches the catch in
                // GetCrlDistributionPoints, which returns an empty list and drops any URLs already
                // collected.
                var distPoint = DistributionPoint.GetInstance(sequence[i]);
                DistributionPointName distPointName = distPoint.DistributionPointName;

                // Only fullName distribution points are read; nameRelativeToCRLIssuer points and
                // points without a name add nothing.
                if (distPointName != null && distPointName.Type == DistributionPointName.FullName && distPointName.Name != null)
                {
                    crlUrls.AddRange(ExtractUrlsFromGeneralNames(distPointName));
                }
            }

            return crlUrls;
        }

        private static List<string> ExtractUrlsFromGeneralNames(DistributionPointName distPointName)
        {
            var urls = new List<string>();

            GeneralNames generalNames = GeneralNames.GetInstance(distPointName.Name);
            GeneralName[] names = generalNames.GetNames();

            foreach (GeneralName generalName in names)
            {
                // Only URI general names are kept, and DNS, directory and other name forms are
                // skipped. Example: a point holding one directory name and one URI yields just the
                // URI.
                if (generalName.TagNo != GeneralName.UniformResourceIdentifier)
                {
                    continue;
                }

                // ASN.1 encodes URIs as IA5String, so they are read through DerIA5String; empty
                // strings are dropped.
                var uriString = DerIA5String.GetInstance(generalName.Name).GetString();
                if (string.IsNullOrEmpty(uriString))
                {
                    continue;
                }

                urls.Add(uriString);
                Log.Verbose("Found CRL URL: {Url}", uriString);
            }

            return urls;
        }

        private bool InstallPlatformCertificateCore(X509V2AttributeCertificate platformCertificate, byte[] platformCertificateBytes)
        {
            // Both existing copies are read before anything is written. The UEFI read starts with
            // a buffer the size of the new certificate, so a stored copy no larger than that is
            // read in one call.
            LoadedCertificateData espLoadedData = TryLoadPlatformCertificateFromEspForInstall();
            LoadedCertificateData uefiLoadedData = TryLoadPlatformCertificateFromUefiForInstall(
                (uint)platformCertificateBytes.Length);

            // The Try helpers turn load failures into null, so a corrupt stored copy counts as
            // missing and is overwritten rather than stopping the installation.
            LogCertificateComparisonSummary(platformCertificate, espLoadedData?.Certificate, uefiLoadedData?.Certificate);

            // A null copy is reported as invalid; an invalid copy never competes for winner and is
            // always rewritten.
            bool isExistingEspValid = ValidateAndLogCertificateIssue(espLoadedData, "ESP");
            bool isExistingUefiValid = ValidateAndLogCertificateIssue(uefiLoadedData, "UEFI");

            (X509V2AttributeCertificate winnerCert, byte[] winnerBytes) = DetermineWinnerCertificate(
                platformCertificate, platformCertificateBytes, espLoadedData, isExistingEspValid, uefiLoadedData, isExistingUefiValid);

            // The winner's NotBefore is the measure for deciding whether each location needs
            // writing.
            DateTime winnerTimestamp = winnerCert.NotBefore;

            // Both installs run whatever the other's result, because they are separate statements;
            // only the combined result is returned. Example: the ESP write fails and the UEFI
            // write succeeds, so UEFI is updated and false is returned.
            bool isEspUpdated = InstallIfNeeded(espLoadedData, isExistingEspValid, winnerTimestamp, winnerBytes, "ESP", InstallPlatformCertificateIntoEsp);
            bool isUefiUpdated = InstallIfNeeded(uefiLoadedData, isExistingUefiValid, winnerTimestamp, winnerBytes, "UEFI", SetPlatCertIntoUefiVariable);

            return isEspUpdated && isUefiUpdated;
        }

        private LoadedCertificateData TryLoadPlatformCertificateFromEspForInstall()
        {
            try
            {
                return LoadPlatformCertificateFromEsp();
            }
            catch (CertificateParserException ex)
            {
                // Only CertificateParserException is absorbed here; other exceptions, for example
                // from the partition query, still propagate.
                Log.Warning("Failed to load/decode existing ESP certificate; treating ESP candidate as missing and continuing (Reason: {Reason}).", ex.InnerException?.Message ?? ex.Message);
                return null;
            }
        }

        private LoadedCertificateData TryLoadPlatformCertificateFromUefiForInstall(uint certificateSize)
        {
            try
            {
                // The size is only the starting buffer; larger variables are still read through
                // the retry loop, up to its limit.
                return GetPlatCertFromUefiVariable(certificateSize);
            }
            catch (CertificateParserException ex)
            {
                Log.Warning("Failed to load/decode existing UEFI certificate; treating UEFI candidate as missing and continuing (Reason: {Reason}).", ex.InnerException?.Message ?? ex.Message);
                return null;
            }
        }

        private bool ValidateAndLogCertificateIssue(LoadedCertificateData loadedCertData, string locationType)
        {
            if (loadedCertData == null)
            {
                return false;
            }

            // Validity here means only that the holder matches this device; this check returns a
            // bool instead of throwing as IsPrecheckOfCertificateValid does.
            bool isValid = EndorsementCertificateService.IsCertificateHolderFromDevice(loadedCertData.Certificate.Holder);
            if (!isValid)
            {
                Log.Warning("Existing {LocationType} certificate (generated: {Timestamp}, SN: {SerialNumber}) EK does not match this device.",
                    locationType,
                    loadedCertData.Certificate.NotBefore.ToString(DateTimeFormat),
                    BitConverter.ToString(loadedCertData.Certificate.SerialNumber.ToByteArray()).Replace("-", ":"));
            }

            return isValid;
        }

        private static (X509V2AttributeCertificate WinnerCert, byte[] WinnerBytes) DetermineWinnerCertificate(
            X509V2AttributeCertificate platformCertificate,
            byte[] platformCertificateBytes,
            LoadedCertificateData espPlatformCertificate,
            bool isEspCertValid,
            LoadedCertificateData uefiPlatformCertificate,
            bool isUefiCertValid)
        {
            // The supplied certificate is the default winner, and ESP then UEFI may replace it
            // only with a strictly later NotBefore. Ties keep the earlier candidate: if all three
            // share one NotBefore, the supplied certificate wins; if ESP and UEFI share a later
            // one, ESP wins.
            X509V2AttributeCertificate winnerCert = platformCertificate;
            byte[] winnerBytes = platformCertificateBytes;

            if (isEspCertValid)
            {
                if (espPlatformCertificate.Certificate.NotBefore.CompareTo(winnerCert.NotBefore) > 0)
                {
                    winnerCert = espPlatformCertificate.Certificate;
                    // The winner's bytes come from the stored copy, so what gets written is
                    // exactly what was read from that location.
                    winnerBytes = espPlatformCertificate.GetBytes();
                }
            }

            if (isUefiCertValid)
            {
                if (uefiPlatformCertificate.Certificate.NotBefore.CompareTo(winnerCert.NotBefore) > 0)
                {
                    winnerCert = uefiPlatformCertificate.Certificate;
                    winnerBytes = uefiPlatformCertificate.GetBytes();
                }
            }

            // Reference comparison: true only when a stored copy replaced the supplied certificate
            // object, not when the contents differ.
            if (winnerCert != platformCertificate)
            {
                Log.Warning("The provided platform certificate (generated at {ProvidedTimestamp} with SN {ProvidedSn}) is not the newest valid certificate. " +
                    "Using the newer certificate (generated at {WinnerTimestamp} with SN {WinnerSn}) to sync all locations.",
                    platformCertificate.NotBefore.ToString(DateTimeFormat),
                    BitConverter.ToString(platformCertificate.SerialNumber.ToByteArray()).Replace("-", ":"),
                    winnerCert.NotBefore.ToString(DateTimeFormat),
                    BitConverter.ToString(winnerCert.SerialNumber.ToByteArray()).Replace("-", ":"));
            }

            return (winnerCert, winnerBytes);
        }

        private static bool InstallIfNeeded(
            LoadedCertificateData existingCertificate,
            bool isExistingValid,
            DateTime winnerTimestamp,
            byte[] winnerBytes,
            string locationType,
            Func<byte[], bool> installAction)
        {
            // A location is written when it has no copy, its copy fails the holder check, or its
            // copy is older than the winner. Example: if ESP holds the winner itself, its
            // NotBefore equals winnerTimestamp and it is skipped, while an older valid UEFI copy
            // is rewritten.
            if (existingCertificate == null || !isExistingValid || existingCertificate.Certificate.NotBefore.CompareTo(winnerTimestamp) < 0)
            {
                Log.Information("Updating {LocationType} with certificate generated at {WinnerTimestamp}.", locationType, winnerTimestamp.ToString(DateTimeFormat));
                return installAction(winnerBytes);
            }

            Log.Verbose("{LocationType} certificate is already up to date. No update required.", locationType);
            // A skip counts as success, so locations that are already current do not turn the
            // combined result false.
            return true;
        }

        private static void LogCertificateComparisonSummary(
            X509V2AttributeCertificate providedCertificate,
            X509V2AttributeCertificate espCertificate,
            X509V2AttributeCertificate uefiCertificate)
        {
            // Each status line pairs the generation time with the colon-separated serial, so the
            // three candidates can be compared in one verbose log entry.
            string providedStatus = $"Generated at {providedCertificate.NotBefore.ToString(DateTimeFormat)} with SN {BitConverter.ToString(providedCertificate.SerialNumber.ToByteArray()).Replace("-", ":")}";
            string espStatus = espCertificate != null 
                ? $"Generated at {espCertificate.NotBefore.ToString(DateTimeFormat)} with SN {BitConverter.ToString(espCertificate.SerialNumber.ToByteArray()).Replace("-", ":")}" 
                : NotFound;
            string uefiStatus = uefiCertificate != null 
                ? $"Generated at {uefiCertificate.NotBefore.ToString(DateTimeFormat)} with SN {BitConverter.ToString(uefiCertificate.SerialNumber.ToByteArray()).Replace("-", ":")}" 
                : NotFound;

            Log.Verbose("Certificate installation state: \n\t- Provided: {ProvidedStatus} \n\t- ESP: {EspStatus} \n\t- UEFI: {UefiStatus}", providedStatus, espStatus, uefiStatus);
        }

        private PlatformCertificateSystemData CreatePlatformCertificateSystemData(X509ExtensionBase certificate, X509Attribute[] attributes)
        {
            Dictionary<DerObjectIdentifier, string> san = GetSubjectAlternativeName(certificate);
            // Component identifiers come from the first value of the platform configuration V2
            // attribute; a missing attribute makes First throw.
            Asn1Object attribute = attributes.First(x => x.Oid.Equals(TcgObjectIdentifiers.TcgAtPlatformConfigurationV2.Id, StringComparison.Ordinal)).GetValues().ElementAtOrDefault(0).ToAsn1Object();

            return new PlatformCertificateSystemData(
                new PlatformManufacturerStrAttribute(san[PlatformManufacturerStrAttribute.Id] ?? "Not Specified"),
                new PlatformModelAttribute(san[PlatformModelAttribute.Id] ?? "Not Specified"),
                new PlatformVersionAttribute(san[PlatformVersionAttribute.Id] ?? "Not Specified"),
                new PlatformSerialAttribute(san[PlatformSerialAttribute.Id] ?? string.Empty),
                ComponentIdentifierUtility.ExtractComponentIdentifiers(attribute),
                GetPlatformCertificateProperties(attributes));

        }

        private LoadedCertificateData GetPlatCertFromUefiVariable(uint bufSize)
        {
            // Unmanaged buffer that the firmware call writes into; it is freed and reallocated on
            // every growth step.
            IntPtr buf = Marshal.AllocHGlobal((IntPtr)bufSize);
            // Stays null unless the read succeeds and parses, and that null is what callers test
            // for.
            X509V2AttributeCertificate certificate = null;
            // Growth cap of thirteen 3072-byte steps. Trace from 3072: each insufficient-buffer
            // result adds 3072; a call at 39936 that still fails grows the buffer to 43008, the
            // loop condition fails, result stays false, and LogUefiReadFailure reports the size
            // limit.
            var maxBufSize = 39936;
            var lastError = 0;

            ManagePrivileges(() =>
            {
                bool result;
                bool isErrorInsufficientBuffer;

                do
                {
                    // The whole retry loop runs inside ManagePrivileges, so privileges are enabled
                    // once around all attempts.
                    result = _kernelWrapperService.GetFirmwareEnvironmentVariableA(VariableName, UefiSystemGuid, buf, bufSize);
                    // Captured straight after the call so that later calls cannot replace the
                    // error code before it is tested.
                    lastError = Marshal.GetLastWin32Error();
                    // Retries only when the call failed with insufficient buffer; any other
                    // failure ends the loop at once.
                    isErrorInsufficientBuffer = lastError == (int)SystemErrorCodes.InsufficientBufferSize && !result;

                    if (isErrorInsufficientBuffer)
                    {
                        bufSize += DefaultCertSize;

                        Marshal.FreeHGlobal(buf);
                        buf = Marshal.AllocHGlobal((IntPtr)bufSize);
                    }
                }
                while (isErrorInsufficientBuffer && bufSize <= maxBufSize);

                if (result)
                {
                    // The bytes are copied out of unmanaged memory before parsing, so the
                    // certificate does not depend on the buffer freed after ManagePrivileges
                    // returns.
                    byte[] certificateBytes = new byte[bufSize];
                    Marshal.Copy(buf, certificateBytes, 0, (int)bufSize);

                    try
                    {
                        certificate = new X509V2AttributeCertificate(certificateBytes);
                    }
                    catch (Exception ex)
                    {
                        // A parse failure escapes as CertificateParserException; the install path
                        // catches it and treats the copy as missing, while LoadPlatformCertificate
                        // lets it propagate.
                        throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to parse platform certificate from UEFI variable. Reason: {ex.Message}").ToString(), ex);
                    }
                }
                else
                {
                    LogUefiReadFailure(lastError, bufSize, maxBufSize);
                }
            });

            Marshal.FreeHGlobal(buf);

            if (certificate == null)
            {
                return null;
            }

            // The source name is the fixed label UEFI Variable, since this copy has no file path.
            return new LoadedCertificateData(certificate, "UEFI Variable", false);
        }

        private static void LogUefiReadFailure(int lastError, uint bufSize, int maxBufSize)
        {
            // Order matters: a missing variable is checked first, then the size cap. The last
            // guard keeps an insufficient-buffer code, which can only remain once the cap was
            // passed, from being reported as a generic error.
            if (lastError == (int)SystemErrorCodes.UefiVariableNotFound)
            {
                Log.Verbose("UEFI variable does not exist. Proceeding without reading it.");
            }
            else if (bufSize > maxBufSize)
            {
                Log.Verbose("Buffer size exceeded maximum limit. Proceeding without reading it.");
            }
            else if (lastError != (int)SystemErrorCodes.InsufficientBufferSize)
            {
                Log.Verbose("Failed to get UEFI variable content. Error code: {LastError}.Proceeding without reading it.", lastError);
            }
        }

        private LoadedCertificateData LoadCertificate(string source)
        {
            Log.Information("Loading certificate from {Source}", source);

            // GetInputType classifies the path; an Unknown result is then split by whether
            // anything exists at the path, to choose between the unsupported-format and the
            // missing-source messages.
            CertificateInputType certificateInputType = _fileWrapperService.GetInputType(source);

            if (certificateInputType == CertificateInputType.Unknown)
            {
                if (_fileWrapperService.FileExists(source) || _fileWrapperService.DirectoryExists(source))
                {
                    throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Unsupported certificate input format for: {source}").ToString());
                }
                else
                {
                    throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Non-Existent Certificate source: {source}").ToString());
                }
            }
            else if (certificateInputType == CertificateInputType.Directory)
            {
                return LoadFromDirectory(source);
            }
            else if (certificateInputType == CertificateInputType.Zip)
            {
                return LoadFromZip(source);
            }
            else
            {
                try
                {
                    // Any other input type is read as a single certificate file. An IOException
                    // gets the unsupported-format message and other failures get a generic read
                    // message; both keep the original exception.
                    return new LoadedCertificateData(new X509V2AttributeCertificate(_fileWrapperService.ReadAllBytes(source)), source, false);
                }
                catch (IOException ex)
                {
                    throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Unsupported certificate input format for '{source}'. Reason: {ex.Message}").ToString(), ex);
                }
                catch (Exception ex)
                {
                    throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Error while reading platform certificate: {source}. Reason: {ex.Message}").ToString(), ex);
                }
            }
        }

        private LoadedCertificateData LoadFromDirectory(string directory)
        {
            // The expected name is built from this machine's WMI serial, so the directory must
            // hold a certificate for this machine.
            var filenameToFind = CreateExpectedFilename();

            try
            {
                // Substring match on each returned path, taking the first match in GetFiles order;
                // with no match, First throws and the error names the expected file.
                var filename = _fileWrapperService.GetFiles(directory).First(x => x.Contains(filenameToFind));
                return new LoadedCertificateData(new X509V2AttributeCertificate(_fileWrapperService.ReadAllBytes(filename)), filename, false);
            }
            catch (Exception ex)
            {
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to load certificate {filenameToFind} from directory {directory}. Reason: {ex.Message}").ToString(), ex);
            }
        }

        private LoadedCertificateData LoadFromZip(string zipFile)
        {
            var filenameToFind = CreateExpectedFilename();

            try
            {
                // The archive is disposed when the method returns, so the certificate is read from
                // an extracted copy, not from the entry stream.
                using (ZipArchive zip = ZipFile.OpenRead(zipFile))
                {
                    var tempDestinationTargetFile = _fileWrapperService.GetTempDirectory() + filenameToFind;
                    // Exact, case-sensitive match on the entry name, ignoring folders inside the
                    // archive; the in-memory OSS extraction instead ignores case and falls back to
                    // any .cer entry.
                    ZipArchiveEntry filename = zip.Entries.First((entry) => entry.Name.Equals(filenameToFind));

                    _fileWrapperService.ExtractToFile(filename, tempDestinationTargetFile);

                    // Unlike the other loaders, this one passes true as the third argument, and
                    // Filename points at the extracted temporary copy.
                    return new LoadedCertificateData(new X509V2AttributeCertificate(_fileWrapperService.ReadAllBytes(tempDestinationTargetFile)), tempDestinationTargetFile, true);
                }
            }
            catch (Exception ex)
            {
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to load certificate {filenameToFind} from zip file {zipFile}. Reason: {ex.Message}").ToString(), ex);
            }
        }

        private LoadedCertificateData LoadPlatformCertificateFromEsp()
        {
            ICollection<string> partitionPaths = GetPartitionPaths();
            var filenameToFind = CreateExpectedFilename();

            // Matching partitions are probed in order and the first one that has the file is
            // loaded. No file anywhere gives null, while a file that fails to parse throws instead
            // of trying later partitions.
            foreach (var path in partitionPaths)
            {
                // The certificate folder is joined with Windows backslashes under each partition's
                // volume path.
                var filename = Path.Combine(Path.Combine(path, "EFI\\tcg\\cert\\platform"), filenameToFind);

                if (_fileWrapperService.FileExists(filename))
                {
                    try
                    {
                        Log.Verbose("Attempting to load: {CertificateFile}", filename);
                        return new LoadedCertificateData(new X509V2AttributeCertificate(_fileWrapperService.ReadAllBytes(filename)), filename, false);
                    }
                    catch (Exception ex)
                    {
                        throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to load {filename}. Reason: {ex.Message}").ToString(), ex);
                    }
                }
            }

            return null;
        }

        private bool InstallPlatformCertificateIntoEsp(byte[] platformCertificateToInstall)
        {
            try
            {
                // Writes to every matching partition, not just the first; a write failure on any
                // of them stops the loop and returns false, and partitions written before it keep
                // the new file.
                ICollection<string> partitionPaths = GetPartitionPaths();
                var filename = CreateExpectedFilename();

                foreach (var path in partitionPaths)
                {
                    // Invalid characters are stripped from the folder path and from the file name
                    // separately before the two are combined.
                    var platformCertificatePath = RemoveInvalidChars(Path.Combine(path, "EFI\\tcg\\cert\\platform"), InvalidCharType.Path);
                    var platformCertificateFileWithPath = Path.Combine(platformCertificatePath, RemoveInvalidChars(filename, InvalidCharType.Filename));

                    Log.Verbose("Attempting to store {PlatformCertificatePath}", platformCertificateFileWithPath);

                    // Creates the certificate folder when it does not exist yet, as on the first
                    // installation.
                    if (!_fileWrapperService.DirectoryExists(platformCertificatePath))
                    {
                        _fileWrapperService.CreateDirectory(platformCertificatePath);
                    }

                    try
                    {
                        _fileWrapperService.WriteAllBytes(platformCertificateFileWithPath, platformCertificateToInstall);
                        Log.Verbose("Successfully installed certificate at {PlatformCertificatePath}.", platformCertificateFileWithPath);
                    }
                    catch (Exception ex)
                    {
                        Log.Warning("Failed to write the certificate to the path: {Message}", ex.Message);
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-file write, such as the partition query or folder
                // creation, end here and are reported as false rather than thrown.
                Log.Warning("Failed to save certificate in the ESP (EFI System Partition). Reason: {Message}", ex.Message);
                return false;
            }

            return true;
        }

        private static string RemoveInvalidChars(string input, InvalidCharType type)
        {
            if (type == InvalidCharType.Path)
            {
                // Splitting on every invalid character and joining the pieces removes those
                // characters; on Windows, the file name a<b>c becomes abc.
                return string.Concat(input.Split(Path.GetInvalidPathChars()));
            }
            else
            {
                return string.Concat(input.Split(Path.GetInvalidFileNameChars()));
            }
        }

        private bool SetPlatCertIntoUefiVariable(byte[] platformCertificateToInstall)
        {
            // The size equals the certificate length, so the variable holds exactly the
            // certificate bytes.
            var bufSize = (uint)platformCertificateToInstall.Length;

            IntPtr buf = Marshal.AllocHGlobal((IntPtr)bufSize);

            bool result = false;

            // Copies the managed bytes into unmanaged memory one at a time before privileges are
            // raised.
            for (int i = 0; i < bufSize; i++)
            {
                Marshal.WriteByte(buf, i, platformCertificateToInstall[i]);
            }

            ManagePrivileges(() =>
            {
                // result is captured by the lambda and read after ManagePrivileges returns; it
                // stays false when the call fails.
                result = _kernelWrapperService.SetFirmwareEnvironmentVariableA(VariableName, UefiSystemGuid, buf, bufSize);

                int lastError = Marshal.GetLastWin32Error();

                if (result)
                {
                    Log.Verbose("Platform certificate installed successfully into UEFI variable.");
                    return;
                }

                Log.Verbose("Failed to set UEFI variable. Error code: {ErrorCode}. Proceeding without setting it.", lastError);
            });

            // Freed after privileges are dropped, whatever the result of the call.
            FreeBuffer(buf, bufSize);

            return result;
        }

        private static Dictionary<DerObjectIdentifier, string> ProcessSubjectAlternativeName(Asn1Object asn1Object)
        {
            return SubjectAlternativeNameUtility.ExtractData(asn1Object);
        }

        private string CreateExpectedFilename(string serialNumber = null)
        {
            // Only leading and trailing whitespace of these four kinds is trimmed. Example: serial
            // " ABC123\r\n" gives a name ending in .ABC123.BASE.cer. A null serial falls back to
            // this machine's WMI number, and an empty one leaves two dots side by side.
            char[] charsToTrim = { ' ', '\t', '\n', '\r' };
            string sn = serialNumber ?? GetPlatformSerialNumber();
            return $"ElviNix.{sn.Trim(charsToTrim)}.BASE.cer";
        }

        private ICollection<string> GetPartitionPaths()
        {
            // Partitions come from WMI; only those whose GPT type equals the fixed GUID and that
            // report access paths are considered.
            ICollection<MicrosoftPartition> microsoftPartitions = _microsoftPartitionService.GetData();

            var partitionPaths = new List<string>();
             
            foreach (MicrosoftPartition partition in microsoftPartitions)
            {
                if (string.Equals(partition.GptType, "{C12A7328-F81F-11D2-BA4B-00A0C93EC93B}", StringComparison.OrdinalIgnoreCase)
                    && partition.AccessPaths != null)
                {
                    // Keeps only volume paths beginning with \\?\Volume, so each partition
                    // contributes its volume path rather than any drive letter or mount folder it
                    // also has.
                    IEnumerable<string> accessPathResult = partition.AccessPaths
                        .Where(x => x.StartsWith("\\\\?\\Volume", StringComparison.OrdinalIgnoreCase));

                    partitionPaths.AddRange(accessPathResult);
                }
            }

            return partitionPaths;
        }

        private string GetPlatformSerialNumber()
        {
            // A null identifying number becomes an empty string, which CreateExpectedFilename then
            // uses as it is.
            return _win32ComputerSystemProductService.GetData().IdentifyingNumber ?? string.Empty;
        }

        private LoadedCertificateData LoadPlatformCertificateFromOss(
            string ossUrl = null, string ossClientId = null, string ossClientSecret = null)
        {
            try
            {
                // The async call runs on the thread pool and is blocked on with
                // GetAwaiter().GetResult(), which rethrows the original exception rather than an
                // AggregateException; ConfigureAwait(false) keeps the continuation off any caller
                // context.
                var ossData = Task.Run(async () =>
                    await _ossIntegrationService.GetPlatformCertificatePackageAsync(ossUrl, ossClientId, ossClientSecret).ConfigureAwait(false)).GetAwaiter().GetResult();

                if (ossData == null)
                {
                    throw OssApiException.ApiError("Certificate package is empty in OSS API response");
                }

                // ossData is a nullable tuple; after the null check, its Value gives the base64
                // package and the device data whose serial names the certificate entry.
                var (certificatePackage, deviceData) = ossData.Value;

                // Bad base64 throws FormatException, which the general catch turns into an
                // OssApiException.
                byte[] zipPackageBytes = System.Convert.FromBase64String(certificatePackage);

                // The entry name is built from the serial in the OSS device data, not from WMI; a
                // null serial there falls back to the local WMI number.
                X509V2AttributeCertificate certificate = ExtractCertificateFromZipBytesInMemory(zipPackageBytes, deviceData.SerialNumber);

                if (certificate != null)
                {
                    Log.Information("Successfully loaded platform certificate from OSS API");
                    return new LoadedCertificateData(certificate, "OSS API", false);
                }

                throw OssApiException.ApiError("Failed to extract certificate from OSS API package");
            }
            catch (CertificateParserException)
            {
                // Zip and parse errors from ExtractCertificateFromZipBytesInMemory pass through
                // unchanged.
                throw;
            }
            catch (Exception ex)
            {
                // Known OSS, device-data and argument errors keep their type, and OssApiExceptions
                // thrown in the try above are rethrown unchanged here; anything else is folded
                // into an ApiError carrying the message.
                if (ex is OssAuthenticationException || ex is DeviceDataException || ex is OssApiException || ex is ArgumentException)
                {
                    throw; // Re-throw these as-is for prominent visibility
                }
                throw OssApiException.ApiError($"Failed to process platform certificate from OSS API: {ex.Message}");
            }
        }

        /// <summary>
        /// Extracts certificate from zip package bytes in memory
        /// </summary>
        /// <param name="zipBytes">The zip package bytes.</param>
        /// <param name="serialNumber">The serial number used to build the expected certificate file name.</param>
        /// <returns>The X509V2AttributeCertificate if found.</returns>
        private X509V2AttributeCertificate ExtractCertificateFromZipBytesInMemory(byte[] zipBytes, string serialNumber = null)
        {
            try
            {
                string expectedFilename;

                using (var memoryStream = new MemoryStream(zipBytes))
                using (var zipArchive = new ZipArchive(memoryStream, ZipArchiveMode.Read))
                {
                    // A null serialNumber makes CreateExpectedFilename use the local WMI serial.
                    expectedFilename = CreateExpectedFilename(serialNumber);

                    // Case-insensitive match on the entry name; if none matches, the first .cer
                    // entry in archive order is used. Example: a package holding only other.cer
                    // yields that certificate.
                    ZipArchiveEntry certificateEntry = zipArchive.Entries.FirstOrDefault(entry =>
                        entry.Name.Equals(expectedFilename, StringComparison.OrdinalIgnoreCase));

                    if (certificateEntry == null)
                    {
                        // Also try looking for any .cer file
                        certificateEntry = zipArchive.Entries.FirstOrDefault(entry =>
                            entry.Name.EndsWith(".cer", StringComparison.OrdinalIgnoreCase));
                    }

                    if (certificateEntry != null)
                    {
                        using (var certificateStream = certificateEntry.Open())
                        using (var certificateMemoryStream = new MemoryStream())
                        {
                            // The entry stream is copied fully into memory so that the parser
                            // receives a byte array.
                            certificateStream.CopyTo(certificateMemoryStream);
                            var certificateBytes = certificateMemoryStream.ToArray();
                            return new X509V2AttributeCertificate(certificateBytes);
                        }
                    }

                    Log.Warning("No certificate file found in the zip package from OSS API");
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Only OSS-specific exceptions keep their type; zip and parse errors become
                // CertificateParserException, which the OSS loader's first catch passes through.
                if (ex is OssAuthenticationException || ex is DeviceDataException || ex is OssApiException)
                {
                    throw; // Re-throw these as-is for prominent visibility
                }
                throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Failed to extract certificate from zip package in memory: {ex.Message}").ToString(), ex);
            }
        }

        private static void ManagePrivileges(Action action)
        {
            // A new privileges service is created on each call, with null arguments; nothing is
            // shared between firmware reads and writes.
            var setPrivilegesService = new IXVEVO.PlatformCertificate.Validation.Collector.UEFI.Services.SetPrivilegesService(null, null);
            var privilegesEnabled = false;

            try
            {
                setPrivilegesService.EnablePrivileges();
                // Set only after EnablePrivileges returns, so a failed enable is never followed by
                // a disable; in that case the action does not run and the exception propagates.
                privilegesEnabled = true;
                action();
            }
            finally
            {
                if (privilegesEnabled)
                {
                    // Runs even when the action throws, so a parse failure during the UEFI read
                    // still drops the privileges.
                    setPrivilegesService.DisablePrivileges();
                }
            }
        }

        /// <summary>
        /// Free and securely erase a specific block of memory.
        /// </summary>
        /// <param name="buf">The pointer to the start of the memory to be freed.</param>
        /// <param name="bufSize">The size of the memory to free.</param>
        private void FreeBuffer(IntPtr buf, uint bufSize)
        {
            // Securely erase the buffer with 0s before freeing it.
            _kernelWrapperService.FillMemory(buf, bufSize, 0);
            Marshal.FreeHGlobal(buf);
        }
    }
}
