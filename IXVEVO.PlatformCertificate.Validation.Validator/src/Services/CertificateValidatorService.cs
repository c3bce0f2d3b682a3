/*
 * Checks a platform attribute certificate against the running device, checks the chain of
 * certificates that issued it, and checks the TPM endorsement certificate against either an
 * ordered chain or a cabinet file. Results are per-field pass or fail objects, and most mismatches
 * are reported in them rather than thrown. Chain validation first picks an environment by testing
 * the intermediate CA against embedded roots and then against a downloaded dev root. It then
 * validates the root, the ICA and the platform certificate in that order. Downloaded certificates,
 * their URLs and revocation results are cached in instance fields, so one instance reuses them on
 * later calls. Signatures are checked with BouncyCastle for both certificate types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IXVEVO.PlatformCertificate.Validation.Parser.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Constants;
using IXVEVO.PlatformCertificate.TCG.Commons.Constant;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using Serilog;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services
{
    /// <summary>
    /// The cache fields below are filled on first use and nothing in this class clears them.
    /// Results from one chain therefore carry over into every later call on the same instance.
    /// </summary>
    public class CertificateValidatorService : ICertificateValidatorService
    {
        /// <summary>
        /// Loads certificates and reads their key identifiers, subject alternative names and
        /// properties. Every key-identifier comparison in this class goes through it.
        /// </summary>
        private readonly ICertificateReadWriteService _certificateReadWriteService;
        /// <summary>
        /// Reads the endorsement certificate from the TPM for both ValidateTpmCredentials
        /// overloads.
        /// </summary>
        private readonly IEndorsementCertificateService _endorsementCertificateService;
        /// <summary>
        /// Supplies the device-side values that ValidatePlatformCertificate compares with the
        /// certificate.
        /// </summary>
        private readonly IPlatformCertificateDataService _platformCertificateDataService;
        private readonly IComponentIdentifierValidatorService _componentIdentifierValidatorService;
        /// <summary>
        /// Performs the actual revocation lookups. The three revocation helpers below wrap it with
        /// caching and short-circuits.
        /// </summary>
        private readonly ICertificateRevocationService _certificateRevocationService;
        /// <summary>
        /// Injectable clock used only by IsActive, so the validity window can be tested against a
        /// fixed time.
        /// </summary>
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Reads intermediate and root certificates from a cabinet file for the cabinet overload of
        /// ValidateTpmCredentials.
        /// </summary>
        private readonly ICabFileService _cabFileService;
        /// <summary>
        /// Extracts AIA and root URLs from certificates and downloads certificates from those URLs.
        /// </summary>
        private readonly ICertificateProcessingService _certificateProcessingService;

        // Cached certificates
        private Org.BouncyCastle.X509.X509Certificate? _cachedIcaCertificate;
        /// <summary>
        /// Root CA downloaded for the dev environment. Only GetCachedOrDownloadCertificateAsync
        /// with isRootCa true assigns it.
        /// </summary>
        private Org.BouncyCastle.X509.X509Certificate? _cachedRootCaCertificate;
        /// <summary>
        /// AIA URL read from the first platform certificate processed. Once set, later platform
        /// certificates reuse it.
        /// </summary>
        private string? _cachedIcaUrl;
        /// <summary>
        /// Root CA URL read from the first ICA processed. Once set, later ICAs reuse it.
        /// </summary>
        private string? _cachedRootCaUrl;
        /// <summary>
        /// Root CA revocation result kept after the first check with revocation enabled. The ICA
        /// and platform checks read it to short-circuit when it failed.
        /// </summary>
        private RevocationResult _cachedRootCaRevocationResult;
        /// <summary>
        /// ICA revocation result kept after the first ICA check with revocation enabled. The
        /// platform check reads it to short-circuit when it failed.
        /// </summary>
        private RevocationResult _cachedIcaRevocationResult;

        /// <summary>
        /// Every dependency is optional, and a null argument gets a default instance. tpmService is
        /// only handed to the defaults built for certificate loading, endorsement loading and
        /// revocation, so it has no effect when those three are supplied.
        /// </summary>
        public CertificateValidatorService(
            ICertificateReadWriteService certificateReadWriteService = null,
            IEndorsementCertificateService endorsementCertificateService = null,
            IPlatformCertificateDataService platformCertificateDataService = null,
            IComponentIdentifierValidatorService componentIdentifierValidatorService = null,
            IDateTimeProvider dateTimeProvider = null,
            IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services.ITpmService tpmService = null,
            ICabFileService cabFileService = null,
            ICertificateProcessingService certificateProcessingService = null,
            ICertificateRevocationService certificateRevocationService = null)
        {
            _certificateReadWriteService = certificateReadWriteService ?? new CertificateReadWriteService(tpmService: tpmService);
            _endorsementCertificateService = endorsementCertificateService ?? new EndorsementCertificateService(tpmService);
            _platformCertificateDataService = platformCertificateDataService ?? new PlatformCertificateDataService();
            _componentIdentifierValidatorService = componentIdentifierValidatorService ?? new ComponentIdentifierValidatorService();
            _certificateRevocationService = certificateRevocationService ?? new CertificateRevocationService(tpmService: tpmService);
            _dateTimeProvider = dateTimeProvider ?? new DateTimeProvider();
            _cabFileService = cabFileService ?? new CabFileService();
            _certificateProcessingService = certificateProcessingService ?? new CertificateProcessingService();
        }

        /// <summary>
        /// Compares component identifiers, platform attributes and custom properties between the
        /// certificate and the device.
        /// </summary>
        public PlatformCertificateValidationResult ValidatePlatformCertificate(Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate)
        {
            // Returned when the certificate is outside its validity window. Its component result
            // is built from eight null parts.
            var emptyResult = new PlatformCertificateValidationResult(
                new AllComponentsValidationResult(null, null, null, null, null, null, null, null));

            if (!IsActive(platformCertificate))
            {
                return emptyResult;
            }

            // Device data is read only after the validity check has passed.
            var systemData = _platformCertificateDataService.LoadFromDevice();

            // Takes the first attribute with the platform configuration v2 OID and parses its
            // first value. First throws InvalidOperationException if the certificate has no such
            // attribute.
            var componentIdentifiersInCert = ComponentIdentifierUtility.ExtractComponentIdentifiers(
                platformCertificate.GetAttributes().First(x => x.Oid.Equals(TcgObjectIdentifiers.TcgAtPlatformConfigurationV2.Id, StringComparison.Ordinal)).GetValues()[0].ToAsn1Object());
            // A device with no component data is compared as an empty set rather than as null.
            var componentIdentifiersOnDevice = systemData.AllComponentIdentifiers ?? new AllComponentIdentifiers();

            var platformAttributesValidationResult = ValidatePlatformAttributes(platformCertificate, systemData);
            // ValidateProperties catches its own exceptions, so a missing property empties only
            // that part of the result.
            var hpCustomAttributesValidationResult = ValidateProperties(platformCertificate, systemData);

            return new PlatformCertificateValidationResult(
                _componentIdentifierValidatorService.ValidateAllComponents(
                    componentIdentifiersOnDevice,
                    componentIdentifiersInCert),
                platformAttributesValidationResult,
                hpCustomAttributesValidationResult);
        }

        /// <summary>
        /// Loads the platform certificate, decides the environment, obtains the ICA from the
        /// network or from local input, then builds one result per chain link.
        /// </summary>
        public async Task<CertificateChainValidationResult> ValidateCertificateChainAsync(CertificateChainValidationInputs certificateChainValidationInputs)
        {
            var loadedPlatformCertificateData = _certificateReadWriteService.LoadPlatformCertificate(
                certificateChainValidationInputs.Source,
                certificateChainValidationInputs.UseLocal,
                certificateChainValidationInputs.UseOssIntegration,
                certificateChainValidationInputs.OssUrl,
                certificateChainValidationInputs.OssClientId,
                certificateChainValidationInputs.OssClientSecret);

            var loadedPlatformCertificate = loadedPlatformCertificateData.Certificate;
            // Throws CryptographicException when the ICA chains to neither embedded root and its
            // root URL is not the expected dev URL.
            var environment = await DetermineEnvironmentAsync(loadedPlatformCertificate, certificateChainValidationInputs);

            Org.BouncyCastle.X509.X509Certificate ica;
            if (certificateChainValidationInputs.UseOnlineCertificateChain)
            {
                // When DetermineEnvironmentAsync has already downloaded the ICA, the cached URL
                // and certificate are returned here, so the ICA is fetched only once.
                var icaUrl = GetCachedIcaUrl(loadedPlatformCertificate);
                ica = await GetCachedOrDownloadCertificateAsync(icaUrl);
            }
            else
            {
                // The null-forgiving operator assumes Ica is set whenever the online chain is not
                // used.
                ica = _certificateReadWriteService.LoadCertificateAuthority(certificateChainValidationInputs.Ica!);
            }

            // The flag passed as the last result argument is this same non-production test.
            if (environment != EnvironmentType.Production)
            {
                Log.Warning($"Certificate Chain validation being executed in a non-production certificate chain");
            }

            // Throws InvalidOperationException for EnvironmentType.Other, so an ICA that no known
            // root signs ends the call here.
            var rootCertificate = await GetEmbeddedRootCaAsync(environment, ica);

            // The three validations are argument expressions evaluated left to right, and that
            // order is required. The root revocation result is cached before the ICA check reads
            // it, and both are cached before the platform check reads them.
            return new CertificateChainValidationResult(
                ValidateRootCa(rootCertificate, certificateChainValidationInputs.ValidateRevocation),
                ValidateIca(ica, rootCertificate, certificateChainValidationInputs.ValidateRevocation),
                ValidatePlatformCertificateInChain(loadedPlatformCertificate, ica, certificateChainValidationInputs.ValidateRevocation),
                environment != EnvironmentType.Production);
        }

        /// <summary>
        /// Expects the chain ordered from the endorsement certificate's issuer up to the root. The
        /// first entry is checked as the endorsement issuer and the last entry as the root.
        /// </summary>
        public TpmCredentialsValidationResult ValidateTpmCredentials(IEnumerable<string> tpmCertificateChain)
        {
            var tpmChainLength = tpmCertificateChain.Count();
            // Counts outside 1 to 3 throw; for example, an empty sequence or four certificates.
            if (tpmChainLength < 1 || tpmChainLength > 3)
            {
                throw new TpmCredentialValidationException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterValue), $"A minimum of 1 certificate with a maximum of 3 certificates must be provided.").ToString());
            }

            // The endorsement certificate always comes from the TPM, never from the supplied
            // chain.
            var endorsementCertificate = new X509Certificate2(_endorsementCertificateService.LoadEndorsementCertificateFromTpm());
            var tpmCertificates = _certificateReadWriteService.Load(tpmCertificateChain);

            // For three certificates A, B and C, the stack receives A-under-B and then B-under-C.
            // Enumerating the stack therefore yields the B-C link first.
            var icaValidationResults = new Stack<CertificateValidationResult?>();
            if (tpmChainLength == 2)
            {
                // With two certificates, the first is both the endorsement issuer and the ICA, and
                // the last is the root.
                icaValidationResults.Push(ValidateIca(tpmCertificates.First(), tpmCertificates.Last()));
            }
            else if (tpmChainLength == 3)
            {
                icaValidationResults.Push(ValidateIca(tpmCertificates.ElementAt(0), tpmCertificates.ElementAt(1)));
                icaValidationResults.Push(ValidateIca(tpmCertificates.ElementAt(1), tpmCertificates.ElementAt(2)));
            }

            // A single certificate serves as both root and endorsement issuer, and the ICA results
            // are null rather than an empty stack.
            return new TpmCredentialsValidationResult(
                ValidateRootCa(tpmCertificates.Last()),
                tpmChainLength == 1 ? null : icaValidationResults,
                ValidateEndorsementCertificate(endorsementCertificate, tpmCertificates.First()));
        }

        /// <summary>
        /// Searches a cabinet file for the intermediate and root that issued the endorsement
        /// certificate, instead of relying on an ordered chain.
        /// </summary>
        public TpmCredentialsValidationResult ValidateTpmCredentials(string cabFileLocation)
        {
            var icaValidationResults = new Stack<CertificateValidationResult>();
            var endorsementCertificate = new X509Certificate2(_endorsementCertificateService.LoadEndorsementCertificateFromTpm());

            // Load and look for valid ICA and RCA
            var tpmCertificates = _cabFileService.Load(cabFileLocation);

            // Throws only when the cabinet yields no certificates of either kind. One kind alone
            // is enough to continue.
            if (!tpmCertificates.IntermediateCertificates.Any() && !tpmCertificates.RootCertificates.Any())
            {
                throw new TpmCredentialValidationException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CabFileProcessingError), $"Failed to load {cabFileLocation}").ToString());
            }

            // Picks the first intermediate with no critical mismatch as the endorsement issuer, so
            // cabinet order decides between several candidates.
            var validIca = tpmCertificates.IntermediateCertificates.FirstOrDefault(ica => !ValidateEndorsementCertificate(endorsementCertificate, ica).HasCriticalMismatches);
            // The root is matched against the chosen ICA. When no ICA matched, it is matched
            // directly against the endorsement certificate, which covers an endorsement
            // certificate issued by a root.
            var validRootCa = tpmCertificates.RootCertificates.FirstOrDefault(rca => validIca == null
                ? !ValidateEndorsementCertificate(endorsementCertificate, rca).HasCriticalMismatches
                : !ValidateIca(validIca, rca).HasCriticalMismatches);

            // Three outcomes follow: a root was found (with or without an ICA), only an ICA was
            // found, or neither was found, which throws.
            if (validRootCa != null)
            {
                if (validIca != null)
                {
                    // Pushed before FindTrueRootCa, so this ICA-to-root link ends up at the bottom
                    // of the stack.
                    icaValidationResults.Push(ValidateIca(validIca, validRootCa));
                }

                (validIca, validRootCa) = FindTrueRootCa(tpmCertificates, icaValidationResults, validIca, validRootCa);
            }
            else if (validIca != null)
            {
                Log.Warning("Failed to find a root CA for validation against ICA with subject {ValidIcaSubject}", validIca.Subject);
                // validRootCa is null here, so ValidateIca returns its empty "ICA" result. That
                // records an ICA with no root to check against.
                icaValidationResults.Push(ValidateIca(validIca, validRootCa));
            }
            else
            {
                // Reached only when neither an intermediate nor a root passed against the
                // endorsement certificate.
                throw new TpmCredentialValidationException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.FailedTpmCredentialValidation), $"Failed to find an ICA or root CA that match the TPM's endorsement certificate. No results will be displayed.").ToString());
            }

            // True only when a root issued the endorsement certificate directly and no parent root
            // was found; the ICA results are then reported as null. Example: a cabinet holding one
            // self-signed root and no matching intermediate.
            var displayIcaValidationResults = validIca == null && icaValidationResults.Count == 0 && validRootCa != null;

            // After FindTrueRootCa, both variables may differ from the first match: a root that
            // turned out to be issued by another root is now the ICA, and the topmost issuer is
            // the root.
            return new TpmCredentialsValidationResult(
                ValidateRootCa(validRootCa),
                displayIcaValidationResults ? null : icaValidationResults,
                ValidateEndorsementCertificate(endorsementCertificate, validIca ?? validRootCa)); //Need to pass the ICA because the RCA could the same PSIF Root CA and we need the proper URLs to check AIA and CRL
        }

        /// <summary>
        /// Walks upward from the current root through the cabinet's root certificates, so a root
        /// that is itself issued by another root is reported as an intermediate and the topmost
        /// issuer becomes the root. Each step pushes one result onto the stack, so the stack's top
        /// is the link nearest the true root. The loop ends when no other root certificate passes
        /// ValidateIca against the current one; the current root itself is skipped, so a
        /// self-signed root ends the walk.
        /// </summary>
        private (X509Certificate2, X509Certificate2) FindTrueRootCa(
            CabFileCertificates tpmCertificates,
            Stack<CertificateValidationResult> icaValidationResults,
            X509Certificate2 validIca,
            X509Certificate2 validRootCa)
        {
            // Declared outside the loop because the while condition reads it.
            X509Certificate2? parentRootCa;
            do
            {
                //In cases where the ICA is issued by the PSIF Root CA, the RCA is the parent of the PSIF Root CA.
                parentRootCa = tpmCertificates.RootCertificates.FirstOrDefault(rca => !rca.Equals(validRootCa) && !ValidateIca(validRootCa, rca).HasCriticalMismatches);
                if (parentRootCa != null)
                {
                    // A reclassified root becomes the ICA only when no intermediate matched. An
                    // existing ICA is kept, and the endorsement check still uses it.
                    validIca ??= validRootCa;

                    // Pushed before moving up, so each entry records the link between the old root
                    // and the certificate that issued it.
                    icaValidationResults.Push(ValidateIca(validRootCa, parentRootCa));

                    validRootCa = parentRootCa;
                }
            } while (parentRootCa != null);

            // validIca can still be null here when no ICA matched and no parent root exists. The !
            // operator only suppresses the nullable warning.
            return (validIca!, validRootCa!);
        }

        /// <summary>
        /// Compares four platform fields from the certificate's subject alternative names, keyed by
        /// attribute OID, with device values. A device value is null when the device data lacks
        /// that field.
        /// </summary>
        private PlatformAttributesValidationResult ValidatePlatformAttributes(
            Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate,
            PlatformCertificateSystemData platformData)
        {
            var subjectAlternativeNames = _certificateReadWriteService.GetSubjectAlternativeName(platformCertificate);

            // Revision is the only entry given a null and a "Warning" argument; the other three
            // use the constructor's defaults.
            return new PlatformAttributesValidationResult(new List<FieldValidationResult>(4)
            {
                new FieldValidationResult("Manufacturer", subjectAlternativeNames[PlatformManufacturerStrAttribute.Id], platformData.PlatformManufacturer?.Utf8String),
                new FieldValidationResult("Model", subjectAlternativeNames[PlatformModelAttribute.Id], platformData.PlatformModel?.Utf8String),
                new FieldValidationResult("Revision", subjectAlternativeNames[PlatformVersionAttribute.Id], platformData.PlatformVersion?.Utf8String, null, "Warning"),
                new FieldValidationResult("Serial", subjectAlternativeNames[PlatformSerialAttribute.Id], platformData.PlatformSerial?.Utf8String),
            });
        }

        /// <summary>
        /// Compares the "Feature Byte" and "UUID" properties, matched by name case-insensitively,
        /// between the certificate and the device.
        /// </summary>
        private HpCustomAttributesValidationResult ValidateProperties(
            Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate,
            PlatformCertificateSystemData platformData)
        {
            try
            {
                // A missing device property array becomes empty, so the First calls below throw
                // and land in the catch block.
                var propertiesOnDevice = platformData.PlatformProperties ?? Array.Empty<Properties>();
                var propertiesInCert = _certificateReadWriteService.GetPlatformCertificateProperties(platformCertificate.GetAttributes());
                // First throws when a property is absent on either side. Any such exception is
                // logged and the method returns a result with a null list.
                var featureByteOnDevice = propertiesOnDevice.First(x => x.PropertyName.Equals("Feature Byte", StringComparison.OrdinalIgnoreCase)).PropertyValue;
                var uuidByteOnDevice = propertiesOnDevice.First(x => x.PropertyName.Equals("UUID", StringComparison.OrdinalIgnoreCase)).PropertyValue;
                var featureByteCert = propertiesInCert.First(x => x.PropertyName.Equals("Feature Byte", StringComparison.OrdinalIgnoreCase)).PropertyValue;
                var uuidByteCert = propertiesInCert.First(x => x.PropertyName.Equals("UUID", StringComparison.OrdinalIgnoreCase)).PropertyValue;

                return new HpCustomAttributesValidationResult(new List<FieldValidationResult>(2)
                {
                    new FieldValidationResult("Feature Byte", featureByteCert, featureByteOnDevice),
                    new FieldValidationResult("UUID", uuidByteCert, uuidByteOnDevice),
                });
            }
            catch (Exception e)
            {
                Log.Warning("Failed to validate properties. Reason: {Exception}", e.Message);
            }

            // Reached only after an exception, because the successful path returns inside the try
            // block.
            return new HpCustomAttributesValidationResult(null);
        }

        /// <summary>
        /// Both bounds are inclusive. A certificate whose NotAfter equals the current time still
        /// counts as active, because only strictly later or earlier times fail.
        /// </summary>
        private bool IsActive(Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate)
        {
            var now = _dateTimeProvider.Now;
            var notBefore = platformCertificate.NotBefore;
            var notAfter = platformCertificate.NotAfter;

            Log.Verbose("Checking platform certificate. Valid from {NotBefore} until {NotAfter}. Current datetime is {Now}",
                    notBefore,
                    notAfter,
                    now);

            if (now < notBefore)
            {
                Log.Warning("The platform certificate is inactive until {NotBefore}.", notBefore);
                return false;
            }

            if (now > notAfter)
            {
                Log.Warning("The platform certificate expired on {NotAfter}.", notAfter);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The issuer passes when its subject key identifier equals the endorsement certificate's
        /// authority key identifier, its subject matches the endorsement issuer and its public key
        /// verifies the endorsement certificate's signature.
        /// </summary>
        private CertificateValidationResult ValidateEndorsementCertificate(X509Certificate2 endorsementCertificate,
            X509Certificate2 certificate)
        {
            // The endorsement certificate supplies the authority key identifier, and the candidate
            // issuer supplies the subject key identifier.
            var endorsementAuthorityKeyIdentifier = _certificateReadWriteService.GetAuthorityKeyIdentifier(endorsementCertificate);
            var certSubjectKeyIdentifier = _certificateReadWriteService.GetSubjectKeyIdentifier(certificate);

            var isPassedSkiMatch = StringUtility.IsEqual(certSubjectKeyIdentifier, endorsementAuthorityKeyIdentifier);
            var isPassedCnMatch = DistinguishedNameUtility.IsValidDn(endorsementCertificate.Issuer, certificate?.Subject);
            var signatureValid = VerifyCertificateSignature(endorsementCertificate, certificate);

            var authorityIssuerField = new FieldValidationResult(
                "Authority Issuer",
                endorsementCertificate.Issuer,
                certificate?.Subject, isPassedCnMatch);

            // Each check is a separate field, so a caller can see which of the three failed.
            // Whether a failure counts as critical is decided inside CertificateValidationResult.
            return new CertificateValidationResult(
                "Endorsement Certificate",
                new List<FieldValidationResult>(3) {
                    new FieldValidationResult(
                        "Authority Key Identifier",
                        certSubjectKeyIdentifier,
                        endorsementAuthorityKeyIdentifier,
                        isPassedSkiMatch),
                    authorityIssuerField,
                    new FieldValidationResult(
                        "Signature",
                        "Valid signature",
                        signatureValid ? "Valid signature" : "Invalid signature",
                        signatureValid),
                });
        }

        /// <summary>
        /// Checks that rootCa issued ica by key identifier, distinguished name and signature. It
        /// can also attach the ICA's revocation status.
        /// </summary>
        private CertificateValidationResult ValidateIca(Org.BouncyCastle.X509.X509Certificate ica, Org.BouncyCastle.X509.X509Certificate rootCa, bool validateRevocation = false)
        {
            var icaAuthorityKeyIdentifier = _certificateReadWriteService.GetAuthorityKeyIdentifier(ica);
            var rootCaSubjectKeyIdentifier = _certificateReadWriteService.GetSubjectKeyIdentifier(rootCa);

            // Ordinal comparison, so the identifiers must match exactly, including case.
            var isPassedSkiMatch = string.Equals(icaAuthorityKeyIdentifier, rootCaSubjectKeyIdentifier, StringComparison.Ordinal);
            var isPassedCnMatch = DistinguishedNameUtility.IsValidDn(ica.IssuerDN.ToString(), rootCa.SubjectDN.ToString());

            var authorityIssuerField = new FieldValidationResult(
                "Authority Issuer",
                rootCa.SubjectDN.ToString(),
                ica.IssuerDN.ToString(),
                isPassedCnMatch);

            // Revocation is checked before the signature, and it yields null when revocation is
            // off.
            var revocationResult = ValidateIcaRevocation(ica, validateRevocation);
            var signatureValid = VerifyCertificateSignature(ica, rootCa);

            var signatureValidationField = new FieldValidationResult(
                "Signature",
                "Valid signature",
                signatureValid ? "Valid signature" : "Invalid signature",
                signatureValid);

            // In the first two fields, expected values come from the root and actual values from
            // the ICA.
            return new CertificateValidationResult(
                "ICA",
                new List<FieldValidationResult>(3)
                {
                    new FieldValidationResult(
                        "Authority Key Identifier",
                        rootCaSubjectKeyIdentifier,
                        icaAuthorityKeyIdentifier,
                        isPassedSkiMatch),
                    authorityIssuerField,
                    signatureValidationField
                },
                revocationResult);
        }

        /// <summary>
        /// Returns a result with no fields when either certificate is null.
        /// </summary>
        private CertificateValidationResult ValidateIca(X509Certificate2 ica, X509Certificate2 rootCa)
        {
            if (ica == null || rootCa == null)
            {
                return new CertificateValidationResult(
                    "ICA",
                    null,
                    null);
            }

            var icaAuthorityKeyIdentifier = _certificateReadWriteService.GetAuthorityKeyIdentifier(ica);
            var rootCaSubjectKeyIdentifier = _certificateReadWriteService.GetSubjectKeyIdentifier(rootCa);

            // Uses StringUtility.IsEqual instead of the ordinal comparison used by the
            // BouncyCastle overload.
            var isPassedSkiMatch = StringUtility.IsEqual(icaAuthorityKeyIdentifier, rootCaSubjectKeyIdentifier);
            var isPassedCnMatch = DistinguishedNameUtility.IsValidDn(ica.Issuer, rootCa.Subject);

            var authorityIssuerField = new FieldValidationResult(
                "Authority Issuer",
                rootCa.Subject,
                ica.Issuer,
                isPassedCnMatch);

            var signatureValid = VerifyCertificateSignature(ica, rootCa);

            var signatureValidationField = new FieldValidationResult(
                "Signature",
                "Valid signature",
                signatureValid ? "Valid signature" : "Invalid signature",
                signatureValid);

            // Unlike the BouncyCastle overload, no revocation result is attached.
            return new CertificateValidationResult(
                "ICA",
                new List<FieldValidationResult>(3)
                {
                    new FieldValidationResult(
                        "Authority Key Identifier",
                        rootCaSubjectKeyIdentifier,
                        icaAuthorityKeyIdentifier,
                        isPassedSkiMatch),
                    authorityIssuerField,
                    signatureValidationField
                });
        }

        /// <summary>
        /// Reads the AIA URL from the first certificate passed in and returns that same URL for
        /// every later certificate.
        /// </summary>
        private string GetCachedIcaUrl(Org.BouncyCastle.X509.X509V2AttributeCertificate certificate)
        {
            if (_cachedIcaUrl != null)
            {
                return _cachedIcaUrl;
            }
            _cachedIcaUrl = _certificateProcessingService.ExtractAiaUrlFromCertificate(certificate);
            return _cachedIcaUrl;
        }

        /// <summary>
        /// Reads the root URL from the first ICA passed in and returns it for every later ICA.
        /// </summary>
        private string GetCachedRootCaUrl(Org.BouncyCastle.X509.X509Certificate icaCertificate)
        {
            if (_cachedRootCaUrl != null)
            {
                return _cachedRootCaUrl;
            }
            _cachedRootCaUrl = _certificateProcessingService.ExtractRootCaUrlFromIcaCertificate(icaCertificate);
            return _cachedRootCaUrl;
        }

        /// <summary>
        /// Caches one certificate per kind, not per URL. Once an ICA or a root is cached, later
        /// calls of that kind return it and ignore url.
        /// </summary>
        private async Task<Org.BouncyCastle.X509.X509Certificate> GetCachedOrDownloadCertificateAsync(string url, bool isRootCa = false)
        {
            var cachedCert = isRootCa ? _cachedRootCaCertificate : _cachedIcaCertificate;
            if (cachedCert != null)
            {
                Log.Verbose("Using cached {CertType} certificate.", isRootCa ? "Root CA" : "ICA");
                return cachedCert;
            }
            Log.Verbose("Downloading {CertType} certificate.", isRootCa ? "Root CA" : "ICA");
            // If the download throws, the assignment below never runs and the cache stays unset.
            var downloadedCert = await _certificateProcessingService.DownloadCertificateFromUrlAsync(url);
            if (isRootCa)
            {
                _cachedRootCaCertificate = downloadedCert;
            }
            else
            {
                _cachedIcaCertificate = downloadedCert;
            }
            return downloadedCert;
        }

        /// <summary>
        /// Tries the ICA against roots in a fixed order: embedded production, embedded ITG, then a
        /// dev root. The dev root is downloaded only if the ICA names the expected dev URL. Returns
        /// the first environment whose checks show no critical mismatch.
        /// </summary>
        private async Task<EnvironmentType> DetermineEnvironmentAsync(Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate, CertificateChainValidationInputs certificateChainValidationInputs)
        {
            Log.Verbose("Determining environment based on ICA Validation.");

            Org.BouncyCastle.X509.X509Certificate icaCert;
            // A non-empty Ica input is used even when UseOnlineCertificateChain is set. Otherwise
            // the ICA is fetched through the platform certificate's AIA URL and cached.
            if (!string.IsNullOrEmpty(certificateChainValidationInputs.Ica))
            {
                icaCert = _certificateReadWriteService.LoadCertificateAuthority(certificateChainValidationInputs.Ica!);
            }
            else
            {
                var icaUrl = GetCachedIcaUrl(platformCertificate);
                icaCert = await GetCachedOrDownloadCertificateAsync(icaUrl);
            }

            //PROD
            var prodRootCaBase64 = IXVEVO.PlatformCertificate.Validation.Commons.Constants.RootCACertificates.HpRootCa;
            // Embedded roots are parsed from Base64 on every call and are not cached.
            var prodRootCertificate = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(prodRootCaBase64));
            // Calls the BouncyCastle overload with revocation off, so environment detection makes
            // no revocation calls.
            var prodValidationResult = ValidateIca(icaCert, prodRootCertificate);

            if (IsValid(prodValidationResult))
            {
                Serilog.Log.Information("ICA certificate validated successfully with PROD root certificate.");
                return EnvironmentType.Production;
            }

            var itgRootCaBase64 = IXVEVO.PlatformCertificate.Validation.Commons.Constants.RootCACertificates.HpItgRootCa;
            var itgRootCertificate = new X509CertificateParser().ReadCertificate(Convert.FromBase64String(itgRootCaBase64));
            var itgResult = ValidateIca(icaCert, itgRootCertificate);
            if (IsValid(itgResult))
            {
                Serilog.Log.Information("ICA certificate validated successfully with ITG root certificate. Using ITG environment.");
                return EnvironmentType.ITG;
            }

            // DEV
            var url = GetCachedRootCaUrl(icaCert);
            // Case-insensitive comparison. Any other URL throws before anything is downloaded,
            // including a null URL.
            if (!string.Equals(
                url,
                IXVEVO.PlatformCertificate.Validation.Commons.Constants.RootCACertificates.ExpectedDevRootCaUrl.ToString(),
                StringComparison.OrdinalIgnoreCase))
            {
                throw new CryptographicException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.CertificateProcessingError), $"Certificate Chain validation failed due to invalid root URL {url}").ToString());
            }

            // Also fills the root cache that GetEmbeddedRootCaAsync reads for the dev environment.
            var devRootCertificate = await GetCachedOrDownloadCertificateAsync(url, isRootCa: true);
            var devValidationResult = ValidateIca(icaCert, devRootCertificate);

            if (IsValid(devValidationResult))
            {
                Serilog.Log.Information("ICA certificate validated successfully with DEV Root CA certificate. Using DEV environment.");
                return EnvironmentType.Dev;
            }

            Log.Warning("ICA certificate validation failed with embedded and downloaded root certificates. Defaulting to the 'Other' environment.");
            // Other is returned rather than thrown, but GetEmbeddedRootCaAsync then rejects it.
            return EnvironmentType.Other;
        }

        /// <summary>
        /// Valid means only that there are no critical mismatches. Non-critical mismatches do not
        /// make it false.
        /// </summary>
        private static bool IsValid(CertificateValidationResult validationResult)
        {
            return !validationResult.HasCriticalMismatches;
        }

        /// <summary>
        /// Production and ITG roots come from embedded Base64 constants. Dev reuses the cached root
        /// URL and certificate, so after DetermineEnvironmentAsync it does not download again.
        /// </summary>
        private async Task<Org.BouncyCastle.X509.X509Certificate> GetEmbeddedRootCaAsync(EnvironmentType environment, Org.BouncyCastle.X509.X509Certificate ica)
        {
            switch (environment)
            {
                case EnvironmentType.Production:
                    return _certificateReadWriteService.LoadCertificateAuthorityFromBase64(IXVEVO.PlatformCertificate.Validation.Commons.Constants.RootCACertificates.HpRootCa);
                case EnvironmentType.ITG:
                    return _certificateReadWriteService.LoadCertificateAuthorityFromBase64(IXVEVO.PlatformCertificate.Validation.Commons.Constants.RootCACertificates.HpItgRootCa);
                case EnvironmentType.Dev:
                    var url = GetCachedRootCaUrl(ica);
                    return await GetCachedOrDownloadCertificateAsync(url, isRootCa: true);
                default:
                    throw new InvalidOperationException("Certificate Chain validation cannot proceed with an unrecognized environment");
            }
        }

        /// <summary>
        /// Checks that ica issued the attribute certificate by key identifier, issuer name and
        /// signature. It can also check the certificate's revocation.
        /// </summary>
        private CertificateValidationResult ValidatePlatformCertificateInChain(Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate, Org.BouncyCastle.X509.X509Certificate ica, bool validateRevocation = false)
        {
            var icaSubjectKeyIdentifier = _certificateReadWriteService.GetSubjectKeyIdentifier(ica);
            var platformCertificateAuthorityKeyIdentifier = _certificateReadWriteService.GetAuthorityKeyIdentifier(platformCertificate);
            // Only the first general name of the attribute certificate's issuer is compared.
            var platformCertificateIssuer = platformCertificate.Issuer.GetPrincipals()[0];

            // Equals is called on the ICA's subject key identifier, so that value must be non-null
            // here.
            var isPassedSkiMatch = icaSubjectKeyIdentifier.Equals(platformCertificateAuthorityKeyIdentifier, StringComparison.Ordinal);
            var isPassedCnMatch = DistinguishedNameUtility.IsValidDn(ica.SubjectDN.ToString(), platformCertificateIssuer.ToString());

            var authorityIssuerField = new FieldValidationResult("Authority Issuer", ica.SubjectDN.ToString(), platformCertificateIssuer.ToString(), isPassedCnMatch);
            var revocationResult = ValidatePlatformCertificateRevocation(platformCertificate, validateRevocation);
            var signatureValid = VerifyPlatformCertificateSignature(platformCertificate, ica);

            var signatureValidationField = new FieldValidationResult(
                "Signature",
                "Valid signature",
                signatureValid ? "Valid signature" : "Invalid signature",
                signatureValid);

            return new CertificateValidationResult("Platform Certificate", new List<FieldValidationResult>(3)
            {
                new FieldValidationResult("Authority Key Identifier", icaSubjectKeyIdentifier, platformCertificateAuthorityKeyIdentifier, isPassedSkiMatch),
                authorityIssuerField,
                signatureValidationField,
            }, revocationResult);
        }

        /// <summary>
        /// A root passes when its subject and authority key identifiers match, or when it has a
        /// subject key identifier and no authority key identifier. Example: SKI "AB" with no AKI
        /// passes, while SKI "AB" with AKI "CD" fails.
        /// </summary>
        private CertificateValidationResult ValidateRootCa(Org.BouncyCastle.X509.X509Certificate rootCa, bool validateRevocation = false)
        {
            var rootCaSubjectKeyIdentifier = _certificateReadWriteService.GetSubjectKeyIdentifier(rootCa);
            var rootCaAuthorityKeyIdentifier = _certificateReadWriteService.GetAuthorityKeyIdentifier(rootCa);

            var isPassedSkiMatch = string.Equals(rootCaSubjectKeyIdentifier, rootCaAuthorityKeyIdentifier, StringComparison.Ordinal)
                || (!string.IsNullOrEmpty(rootCaSubjectKeyIdentifier) && string.IsNullOrEmpty(rootCaAuthorityKeyIdentifier)); //Default to validate root certificates without an AKI
            // Must run before the ICA and platform revocation checks, which read the result cached
            // here.
            var revocationResult = ValidateRootCaRevocation(rootCa, validateRevocation);

            return new CertificateValidationResult("Root CA", new List<FieldValidationResult>(1) {
                new FieldValidationResult("Subject Key Identifier", rootCaSubjectKeyIdentifier, rootCaAuthorityKeyIdentifier, isPassedSkiMatch) }, revocationResult);
        }

        /// <summary>
        /// A null root gives an empty "Root CA" result. This overload never checks revocation.
        /// </summary>
        private CertificateValidationResult ValidateRootCa(X509Certificate2 rootCa)
        {
            if (rootCa == null)
            {
                return new CertificateValidationResult(
                    "Root CA",
                    null,
                    null);
            }

            var rootCaAuthorityKeyIdentifier = _certificateReadWriteService.GetAuthorityKeyIdentifier(rootCa);
            var rootCaSubjectKeyIdentifier = _certificateReadWriteService.GetSubjectKeyIdentifier(rootCa);

            var isPassedSkiMatch = StringUtility.IsEqual(rootCaSubjectKeyIdentifier, rootCaAuthorityKeyIdentifier)
                || (!string.IsNullOrEmpty(rootCaSubjectKeyIdentifier) && string.IsNullOrEmpty(rootCaAuthorityKeyIdentifier));

            return new CertificateValidationResult("Root CA", new List<FieldValidationResult>(1) {
                new FieldValidationResult("Subject Key Identifier", rootCaSubjectKeyIdentifier, rootCaAuthorityKeyIdentifier, isPassedSkiMatch)
            }, null);
        }

        /// <summary>
        /// With revocation on, the first result is cached and returned on every later call,
        /// whichever rootCa is passed.
        /// </summary>
        private RevocationResult ValidateRootCaRevocation(Org.BouncyCastle.X509.X509Certificate rootCa, bool validateRevocation)
        {
            if (!validateRevocation)
            {
                return null;
            }
            Log.Verbose("Validating Root CA revocation status: ");

            if (_cachedRootCaRevocationResult != null)
            {
                return _cachedRootCaRevocationResult;
            }

            _cachedRootCaRevocationResult = _certificateRevocationService.CheckCertificateRevocation(rootCa);
            return _cachedRootCaRevocationResult;
        }

        /// <summary>
        /// A failed cached root or ICA result becomes a failure message without calling the
        /// revocation service. The platform result itself is never cached.
        /// </summary>
        private RevocationResult ValidatePlatformCertificateRevocation(Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate, bool validateRevocation)
        {
            if (!validateRevocation)
            {
                return null;
            }

            Log.Verbose("Validating Platform Certificate Revocation: ");

            // Depends on results cached earlier in the same chain validation. When none are
            // cached, it falls through to a direct check.
            if (_cachedRootCaRevocationResult != null && !_cachedRootCaRevocationResult.Passed)
            {
                return new RevocationResult(_cachedRootCaRevocationResult.Passed, "The Root CA certificate is revoked, hence the Platform Certificate is not valid.");
            }

            if (_cachedIcaRevocationResult != null && !_cachedIcaRevocationResult.Passed)
            {
                return new RevocationResult(_cachedIcaRevocationResult.Passed, "The ICA certificate is revoked, hence the Platform Certificate is not valid.");
            }

            return _certificateRevocationService.CheckCertificateRevocation(platformCertificate);
        }

        /// <summary>
        /// A revoked root short-circuits before the ICA cache is consulted, and that derived result
        /// is not stored.
        /// </summary>
        private RevocationResult ValidateIcaRevocation(Org.BouncyCastle.X509.X509Certificate ica, bool validateRevocation)
        {
            if (!validateRevocation)
            {
                return null;
            }

            Log.Verbose("Validating ICA revocation status: ");

            if (_cachedRootCaRevocationResult != null && !_cachedRootCaRevocationResult.Passed)
            {
                return new RevocationResult(_cachedRootCaRevocationResult.Passed, "The Root CA certificate is revoked, hence the ICA is not valid.");
            }

            // A cached ICA result is returned regardless of which ica is passed in.
            if (_cachedIcaRevocationResult != null)
            {
                return _cachedIcaRevocationResult;
            }

            _cachedIcaRevocationResult = _certificateRevocationService.CheckCertificateRevocation(ica);
            return _cachedIcaRevocationResult;
        }

        /// <summary>
        /// Any exception from key extraction or verification, including a signature mismatch, is
        /// logged and reported as false rather than thrown.
        /// </summary>
        private static bool VerifyCertificateSignature(Org.BouncyCastle.X509.X509Certificate certificate, Org.BouncyCastle.X509.X509Certificate issuerCertificate)
        {
            try
            {
                AsymmetricKeyParameter issuerPublicKey = issuerCertificate.GetPublicKey();
                certificate.Verify(issuerPublicKey);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warning("Certificate signature verification failed for subject: {Subject}. Reason: {Reason}", certificate.SubjectDN, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The certificates are re-parsed with BouncyCastle so that the same signature check is
        /// used for both certificate types.
        /// </summary>
        private static bool VerifyCertificateSignature(X509Certificate2 certificate, X509Certificate2 issuerCertificate)
            => VerifyCertificateSignature(
                new X509CertificateParser().ReadCertificate(certificate.RawData),
                new X509CertificateParser().ReadCertificate(issuerCertificate.RawData));

        /// <summary>
        /// Same pattern for the attribute certificate: it is verified with the ICA's public key,
        /// and any exception becomes false.
        /// </summary>
        private static bool VerifyPlatformCertificateSignature(Org.BouncyCastle.X509.X509V2AttributeCertificate platformCertificate, Org.BouncyCastle.X509.X509Certificate issuerCertificate)
        {
            try
            {
                AsymmetricKeyParameter issuerPublicKey = issuerCertificate.GetPublicKey();
                platformCertificate.Verify(issuerPublicKey);
                return true;
            }
            catch (Exception ex)
            {
                Log.Warning("Platform certificate signature verification failed for issuer: {Issuer}. Reason: {Reason}", issuerCertificate.SubjectDN, ex.Message);
                return false;
            }
        }
    }
}
