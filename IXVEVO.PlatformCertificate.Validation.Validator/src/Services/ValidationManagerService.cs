using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Parser.Utilities;
using Serilog;
using System.Management.Automation;
using IXVEVO.PlatformCertificate.Validation.Commons.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Models;
using ComponentIdentifierService = IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services.ComponentIdentifierService;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Services;
using IXVEVO.PlatformCertificate.Validation.Epsc.Utilities;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.Commons.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using System.Configuration;
using CertificateChainValidationResult = IXVEVO.PlatformCertificate.Validation.Validator.Models.CertificateChainValidationResult;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services
{
    /// <summary>
    /// Entry point for the CLI commands. It owns the lazily created TPM service, and Dispose
    /// releases only that instance. An injected TPM service is never disposed here, so its caller
    /// keeps ownership of it.
    /// </summary>
    public sealed class ValidationManagerService : IValidationManagerService, IDisposable
    {
        /// <summary>
        /// Service for reading and writing certificates
        /// </summary>
        private ICertificateReadWriteService? _certificateReadWriteService;
        /// <summary>
        /// Injected certificate read write service for testing purposes
        /// </summary>
        private readonly ICertificateReadWriteService? _injectedCertificateReadWriteService;
        /// <summary>
        /// Service for reading platform certificate data
        /// </summary>
        private readonly IPlatformCertificateDataService _platformCertificateDataService;
        /// <summary>
        /// Service for validating certificates
        /// </summary>
        private ICertificateValidatorService? _certificateValidatorService;
        /// <summary>
        /// Injected certificate validator service for testing purposes
        /// </summary>
        private readonly ICertificateValidatorService? _injectedCertificateValidatorService;
        /// <summary>
        /// Service for attestation and proof of possession
        /// </summary>
        private IAttestationAndProofOfPossessionService? _attestationPoP;
        /// <summary>
        /// Injected attestation and proof of possession service for testing purposes
        /// </summary>
        private readonly IAttestationAndProofOfPossessionService? _injectedAttestationPoP;
        /// <summary>
        /// Wrapper service for admin privileges management
        /// </summary>
        private readonly IAdminWrapperService _adminWrapperService;
        /// <summary>
        /// Service for TPM operations
        /// </summary> 
        private ITpmService? _tpmService;
        /// <summary>
        /// Injected TPM service for testing purposes
        /// </summary>
        private readonly ITpmService? _injectedTpmService;
        /// <summary>
        /// Response EpSC read write service
        /// </summary>
        private readonly IEpscReadWriteService _epscReadWriteService;
        /// <summary>
        /// Service for validating EpSC bootlog evidence
        /// </summary>
        private readonly IEpscBootlogEvidenceValidatorService _epscBootlogEvidenceValidatorService;
        /// <summary>
        /// Service for OSS integration
        /// </summary>
        private readonly IOssIntegrationService _ossIntegrationService;
        /// <summary>
        /// Service for downloading certificates
        /// </summary>
        private readonly IDownloadCertificateService _downloadCertificateService;

        /// <summary>
        /// Json serializer options for serializing responses
        /// </summary>
        private readonly JsonSerializerOptions jsonSerializerSettings;

        /// <summary>
        /// Constructor for ValidationManagerService that initializes the necessary services.
        /// </summary>
        public ValidationManagerService(
            ICertificateReadWriteService certificateReadWriteService = null,
            IPlatformCertificateDataService platformCertificateDataService = null,
            ICertificateValidatorService? certificateValidatorService = null,
            IAttestationAndProofOfPossessionService attestationPoP = null,
            IAdminWrapperService adminWrapperService = null,
            ITpmService? tpmService = null,
            IEpscReadWriteService epscReadWriteService = null,
            IEpscBootlogEvidenceValidatorService epscBootlogEvidenceValidatorService = null,
            IOssIntegrationService ossIntegrationService = null,
            IDownloadCertificateService downloadCertificateService = null)
        {
            // Injected services are only stored here. The live instances are resolved on first use
            // through the lazy properties, so building this object never touches the TPM or the
            // certificate services.
            _injectedCertificateReadWriteService = certificateReadWriteService;
            _platformCertificateDataService = platformCertificateDataService ?? new PlatformCertificateDataService();
            _injectedCertificateValidatorService = certificateValidatorService;
            _injectedAttestationPoP = attestationPoP;
            _adminWrapperService = adminWrapperService ?? new AdminWrapperService();
            _injectedTpmService = tpmService;
            _epscReadWriteService = epscReadWriteService ?? new EpscReadWriteService();
            _epscBootlogEvidenceValidatorService = epscBootlogEvidenceValidatorService ?? new EpscBootlogEvidenceValidatorService();
            _ossIntegrationService = ossIntegrationService ?? OssIntegrationServiceFactory.GetInstance();
            // When no download service is injected, this builds its own download service. It is
            // given the injected OSS service if there is one; otherwise it calls the factory again
            // and does not reuse _ossIntegrationService. Whether the two calls return the same
            // instance depends on the factory.
            _downloadCertificateService = downloadCertificateService
               ?? new DownloadCertificateService(ossIntegrationService ?? OssIntegrationServiceFactory.GetInstance());
            // Null members are left out of the logged JSON. Consumers of the output must treat a
            // missing property the same as null.
            jsonSerializerSettings = new JsonSerializerOptions
            {
                WriteIndented = true,
                DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
            };
        }

        /// <summary>
        /// Gets the TPM service instance, creating it if necessary.
        /// This property provides lazy initialization for the TPM service,
        /// allowing for dependency injection during testing while maintaining
        /// efficient resource usage during normal operation.
        /// </summary>
        private ITpmService TpmService =>
            _tpmService ??= _injectedTpmService ?? new TpmService();

        /// <summary>
        /// Gets the certificate read write service instance, creating it if necessary.
        /// This property provides lazy initialization for the certificate read write service,
        /// allowing for dependency injection during testing while maintaining
        /// efficient resource usage during normal operation.
        /// </summary>
        private ICertificateReadWriteService CertificateReadWriteService =>
            _certificateReadWriteService ??= _injectedCertificateReadWriteService ??
                new CertificateReadWriteService(null, null, null, null, null, TpmService, _ossIntegrationService);

        /// <summary>
        /// Gets the certificate validator service instance, creating it if necessary.
        /// This property provides lazy initialization for the certificate validator service,
        /// allowing for dependency injection during testing while maintaining
        /// efficient resource usage during normal operation.
        /// </summary>
        private ICertificateValidatorService CertificateValidatorService =>
            _certificateValidatorService ??= _injectedCertificateValidatorService ??
                new CertificateValidatorService(CertificateReadWriteService, null, null, null, null, TpmService);

        /// <summary>
        /// Gets the attestation and proof of possession service instance, creating it if necessary.
        /// This property provides lazy initialization for the attestation and proof of possession service,
        /// allowing for dependency injection during testing while maintaining
        /// efficient resource usage during normal operation.
        /// </summary>
        private IAttestationAndProofOfPossessionService AttestationPoP =>
            _attestationPoP ??= _injectedAttestationPoP ?? new AttestationAndProofOfPossessionService(TpmService);

        /// <inheritdoc/>
        public void Execute(CommandLineData commandLineData)
        {
            // Only the first matching flag runs, in the order shown here, and each branch returns
            // at once. If several command flags are set, the ones further down are ignored. If
            // none is set, nothing is logged.
            if (commandLineData.GetPlatformData)
            {
                Log.Information(JsonSerializer.Serialize(GetPlatformData(), jsonSerializerSettings));
                return;
            }

            if (commandLineData.GetEpscCerts)
            {
                var certs = GetEpscCertificates(commandLineData.AsEpscCertsDataInputs());
                // The null-conditional keeps a null result from throwing here. In that case the
                // logged JSON is the literal null.
                var cliViews = certs?.Select(EpscCertificatesCliView.FromEpscCertificatesView).ToArray();
                Log.Information(JsonSerializer.Serialize(cliViews, jsonSerializerSettings));
                return;
            }

            if (commandLineData.GetEpscBootlogEvidence)
            {
                Log.Information(JsonSerializer.Serialize(GetEpscBootlogEvidence(commandLineData.AsEpscBootlogEvidenceDataInputs()), jsonSerializerSettings));
                return;
            }

            if (commandLineData.ValidateEpscBootlogEvidence)
            {
                Log.Information(JsonSerializer.Serialize(ValidateEpscBootlogEvidenceFromFiles(commandLineData.AsEpscBootlogEvidenceValidationDataInputs()), jsonSerializerSettings));
                return;
            }

            if (commandLineData.IsValidateTpmCredentialsPresent)
            {
                Log.Information(JsonSerializer.Serialize(ValidateTpmCredentials(commandLineData.CabFile, commandLineData.TpmCertificateChain), jsonSerializerSettings));
                return;
            }

            if (commandLineData.GetPlatformCertificateData)
            {
                Log.Information(JsonSerializer.Serialize(GetPlatformCertificateData(commandLineData.AsPlatformCertificateDataInputs()), jsonSerializerSettings));
                return;
            }

            if (commandLineData.ValidatePlatformCertificate)
            {
                Log.Information(JsonSerializer.Serialize(ValidatePlatformCertificate(commandLineData.AsPlatformCertificateValidationInputs()), jsonSerializerSettings));
                return;
            }

            if (commandLineData.IsValidateCertificateChainPresent)
            {
                Log.Information(JsonSerializer.Serialize(ValidateCertificateChain(commandLineData.AsCertificateChainValidationInputs()), jsonSerializerSettings));
                return;
            }

            // This is the last branch, so it needs no return. Any command added after it would
            // also run for this flag unless it returns.
            if (commandLineData.GetMultiplePlatformCertificates)
            {
                Log.Information(JsonSerializer.Serialize(
                    GetMultiplePlatformCertificates(commandLineData.AsMultiplePlatformCertificateInputs()),
                    jsonSerializerSettings
                ));
            }
        }

        /// <inheritdoc/>
        public PlatformCertificateDataView GetPlatformCertificateData(PlatformCertificateDataInputs inputs)
        {
            PlatformCertificateDataView platformCertificateDataView = GetPlatformCertificateDataPv(inputs);

            // Sessions are flushed only on the success path. If GetPlatformCertificateDataPv
            // throws, this line is skipped and the sessions stay open until Dispose.
            FlushTpmSessions();

            return platformCertificateDataView;
        }

        /// <inheritdoc/>
        public PlatformCertificateSystemDataView GetPlatformData()
        {
            PlatformCertificateSystemDataView platformCertificateDataView = GetPlatformDataPv();

            FlushTpmSessions();

            return platformCertificateDataView;
        }

        /// <inheritdoc/>
        public EpscCertificatesView[] GetEpscCertificates(EpscCertsDataInputs inputs)
        {
            // Unlike the other public entry points, the EpSC getters do not flush TPM sessions
            // afterwards.
            return GetEpscCertificatesPv(inputs);
        }

        /// <inheritdoc/>
        public EpscBootlogEvidenceView GetEpscBootlogEvidence(EpscBootlogEvidenceDataInputs inputs)
        {
            return GetEpscBootlogEvidencePv(inputs);
        }

        /// <inheritdoc/>
        public EpscBootloaderEvidenceReport ValidateEpscBootlogEvidenceFromFiles(EpscBootlogEvidenceValidationDataInputs inputs)
        {
            // The certificate and evidence objects are loaded from the given paths before
            // validation, so the file inputs overwrite any objects already set on inputs. An empty
            // path makes the getters read from BIOS instead. Certificates are not loaded when
            // NoEpscCerts is set. This path does not flush TPM sessions.
            inputs.CertsObject = inputs.NoEpscCerts ? inputs.CertsObject : GetEpscCertificatesPv(new EpscCertsDataInputs() { InFile = inputs.CertsFilepath });
            inputs.EvidenceObject = GetEpscBootlogEvidencePv(new EpscBootlogEvidenceDataInputs() { InFile = inputs.EvidenceFilepath, Nonce = inputs.Nonce });
            return ValidateEpscBootlogEvidencePv(inputs);
        }

        /// <inheritdoc/>
        public EpscBootloaderEvidenceReport ValidateEpscBootlogEvidence(EpscBootlogEvidenceValidationDataInputs inputs)
        {
            var result = ValidateEpscBootlogEvidencePv(inputs);

            FlushTpmSessions();

            return result;
        }

        /// <inheritdoc/>
        public CertificateChainValidationResult ValidateCertificateChain(CertificateChainValidationInputs certificateChainValidationInputs)
        {
            // The async chain validation is blocked on synchronously. GetAwaiter().GetResult()
            // rethrows the original exception rather than wrapping it in an AggregateException.
            var result = ValidateCertificateChainPvAsync(certificateChainValidationInputs).GetAwaiter().GetResult();

            FlushTpmSessions();

            return result;
        }

        /// <inheritdoc/>
        public PlatformCertificateValidationResult ValidatePlatformCertificate(PlatformCertificateValidationInputs platformCertificateValidationInputs)
        {
            var result = ValidatePlatformCertificatePv(platformCertificateValidationInputs);

            FlushTpmSessions();

            return result;

        }

        /// <inheritdoc/>
        public TpmCredentialsValidationResult ValidateTpmCredentials(string cabFile, IEnumerable<string> tpmcertificateChain)
        {
            var result = ValidateTpmCredentialsPv(cabFile, tpmcertificateChain);

            FlushTpmSessions();

            return result;
        }

        /// <inheritdoc/>
        public MultiplePlatformCertificatesResult GetMultiplePlatformCertificates(MultiplePlatformCertificateInputs inputs)
        {
            return GetMultiplePlatformCertificatesPv(inputs).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Flushes all active TPM sessions to release TPM resources.
        /// </summary>
        private void FlushTpmSessions()
        {
            // The injected service is checked as well, because _tpmService stays null until the
            // TpmService property is first read. If neither exists, no TPM was used and there is
            // nothing to flush.
            var tpm = _tpmService ?? _injectedTpmService;

            if (tpm is null) { return; }

            tpm.FlushSessions();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // Only the instance resolved through the TpmService property is disposed. That may be
            // the injected one if the property was read.
            _tpmService?.Dispose();
        }

        /// <summary>
        /// Validates that the platform certificate exists at the specified path and contains valid platform certificate data.
        /// </summary>
        /// <remarks>If the certificate is stored in a temporary location, it will be deleted before the
        /// method returns.</remarks>
        /// <param name="inputs">The inputs describing where to load the platform certificate from.</param>
        /// <returns>A <see cref="PlatformCertificateDataView"/> containing the platform certificate data if the certificate is
        /// valid; otherwise, <see langword="null"/>.</returns>
        private PlatformCertificateDataView? GetPlatformCertificateDataPv(PlatformCertificateDataInputs inputs)
        {
            // This is declared outside the try so that the finally block can still delete a
            // temporarily stored certificate when a later step throws.
            LoadedCertificateData? loadedPlatformCertificateData = null;
            try
            {
                // This checks admin rights and that exactly one certificate source is chosen. It
                // throws before anything is loaded.
                CheckPlatformCertificateArguments(inputs.PlatformCertificatePath, inputs.UseLocal, inputs.UseOssIntegration);

                loadedPlatformCertificateData = CertificateReadWriteService
                    .LoadPlatformCertificate(inputs.PlatformCertificatePath, inputs.UseLocal, inputs.UseOssIntegration,
                    inputs.OssUrl, inputs.OssClientId, inputs.OssClientSecret);

                // The precheck runs only for the local certificate. Certificates from a path or
                // from OSS go straight to parsing.
                if (inputs.UseLocal && !CertificateReadWriteService.IsPrecheckOfCertificateValid(loadedPlatformCertificateData.Certificate))
                {
                    throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.FailedPreCheckValidation), ErrorCatalog.GetMessage(ErrorCodes.FailedPreCheckValidation)).ToString());
                }

                var platformCertificateData = CertificateReadWriteService.CreatePlatformCertificateData(loadedPlatformCertificateData.Certificate);
                // If parsing yields no data, the command returns null instead of an empty view.
                return platformCertificateData == null ? null : new PlatformCertificateDataView(platformCertificateData);
            }
            finally
            {
                // The comparison with true also covers the case where loading threw and the
                // variable is still null.
                if (loadedPlatformCertificateData?.IsTemporaryLocation == true)
                {
                    CertificateReadWriteService.DeleteCertificate(loadedPlatformCertificateData.Filename);
                }
            }
        }

        /// <summary>
        /// Retrieves platform certificate information for the device, including component identification and certificate
        /// metadata.
        /// </summary>
        /// <remarks>
        /// Access to this device certificate information is restricted to administrators.
        /// </remarks>
        /// <returns>A <see cref="PlatformCertificateSystemDataView"/> object containing details about the platform certificate
        /// and associated components if
        /// attestation and proof of possession are successful; otherwise, null.</returns>
        /// <exception cref="UnauthorizedAccessException">Thrown if the current process does not have Administrator privileges required to access device information.</exception>
        private PlatformCertificateSystemDataView? GetPlatformDataPv()
        {
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }

            // Check Attestation and Proof of Possession is valid and then Request platform certificate
            if (!AttestationPoP.ExecuteAttestationAndPoP())
            {
                return null;
            }

            // Return Platform Certificate Data
            return new PlatformCertificateSystemDataView(_platformCertificateDataService.LoadFromDevice());
        }

        /// <summary>
        /// Retrieves the EPSC (Enhanced Platform Security Certificates) certificates based on the provided inputs.
        /// This method checks for administrator privileges, validates input parameters, and attempts to load
        /// EPSC certificates either from a file or from the device's BIOS. If successful, it returns the certificates
        /// as an array of objects; otherwise, it throws an exception.
        /// </summary>
        /// <param name="inputs">The inputs for retrieving EPSC certificates</param>
        private EpscCertificatesView[]? GetEpscCertificatesPv(EpscCertsDataInputs inputs)
        {
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }

            // Reading from a file and writing to a file are mutually exclusive. If both are empty,
            // the certificates come from BIOS.
            if (!string.IsNullOrEmpty(inputs.InFile) && !string.IsNullOrEmpty(inputs.OutFile))
            {
                throw new ParameterBindingException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination), "Both 'InFile' and 'OutFile' parameters cannot be specified together. Please use only one option.").ToString());
            }

            try
            {
                // Retrieve the EpSC certificates from the device or file
                var certificates = _epscReadWriteService.LoadEpscCertificates(inputs);

                // Convert the array of certificates to a list of objects with name and content properties to return as an array
                var resultList = new List<EpscCertificatesView>();
                // Each name comes from the position of the certificate in the loaded sequence, so
                // the load order decides which name each certificate gets.
                resultList.AddRange(certificates.Select((cert, index) =>
                    new EpscCertificatesView()
                    {
                        Name = EpscCertificateConstants.GetCertificateName(index),
                        Certificate = cert
                    }
                ));

                return resultList.ToArray();
            }
            catch (Exception ex) when (ex is not CertificateDownloadException and not ConfigurationErrorsException)
            {
                var source = string.IsNullOrEmpty(inputs.InFile) ? "BIOS" : $"file '{inputs.InFile}'";
                throw new EpscCertificatesException(new ErrorInstance(
                    ErrorCatalog.GetCode(ErrorCodes.FailedEpscCertificatesOperation),
                    $"Failed to get EpSC certificates from {source} : reason {ex.Message}").ToString());
            }
        }

        /// <summary>
        /// Retrieves the EpSC bootlog evidence based on the provided inputs.
        /// If values are provided in both InFile and OutFile, an error is raised.
        /// If a value is provided only in InFile, the method attempts to load the evidence from the specified file
        /// which must contain the tpm quote inside.
        /// If a value is provided only in OutFile, the method retrieves the EpSC bootlog evidence from the device and
        /// saves it to the specified file in binary form.
        /// </summary>
        /// <param name="inputs">The inputs for retrieving EPSC bootlog evidence</param>
        private EpscBootlogEvidenceView? GetEpscBootlogEvidencePv(EpscBootlogEvidenceDataInputs inputs)
        {
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }

            if (!string.IsNullOrEmpty(inputs.InFile) && !string.IsNullOrEmpty(inputs.OutFile))
            {
                throw new ParameterBindingException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination), "Both 'InFile' and 'OutFile' parameters cannot be specified together. Please use only one option.").ToString());
            }

            try
            {
                // Retrieve the EpSC bootlog evidence from the device or file
                var evidence = _epscReadWriteService.LoadEpscBootlogEvidence(inputs);

                // Convert the ParsedEpscBootlogEvidence to EpscBootlogEvidenceView for output distinction.
                return evidence != null ? EpscCommonUtility.FromParsedEvidence(evidence) : null;
            }
            catch (Exception ex) when (ex is not CertificateDownloadException and not ConfigurationErrorsException and not EpscBootlogEvidenceValidationException and not ParameterBindingException)
            {
                var source = string.IsNullOrEmpty(inputs.InFile) ? "BIOS" : $"file '{inputs.InFile}'";
                throw new EpscBootlogEvidenceException(new ErrorInstance(
                    ErrorCatalog.GetCode(ErrorCodes.FailedEpscBootlogEvidenceOperation),
                    $"Failed to get EpSC bootlog evidence from {source} : reason {ex.Message}").ToString());
            }
        }

        /// <summary>
        /// Validates the EpSC bootlog evidence based on the provided inputs.
        /// </summary>
        /// <param name="inputs">The inputs needed for evidence validation</param>
        private EpscBootloaderEvidenceReport ValidateEpscBootlogEvidencePv(EpscBootlogEvidenceValidationDataInputs inputs)
        {
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }

            if (inputs.NoEpscCerts)
            {
                // If NoEpscCerts is set, supplying certificates by object or by path is rejected.
                // An empty array counts as not supplied.
                if ((inputs.CertsObject?.Length ?? 0) > 0 || !string.IsNullOrEmpty(inputs.CertsFilepath))
                {
                    throw new ParameterBindingException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination), "EpSC certificates cannot be provided when NoEpscCerts is specified. Please use only one option.").ToString());
                }
            }

            LoadedCertificateData? loadedPlatformCertificateData = PrepareEpscValidationData(inputs);

            return _epscBootlogEvidenceValidatorService.ValidateEpscBootlogEvidence(inputs, loadedPlatformCertificateData);
        }


        /// <summary>
        /// Prepares the data required for EpSC bootlog evidence validation by either loading existing inputs or retrieving
        /// missing data from the device.
        /// </summary>
        /// <remarks>If required inputs are missing, the method attempts to retrieve the corresponding
        /// data from the device using device-specific logic. Warnings are logged if any required data cannot be
        /// obtained.</remarks>
        /// <param name="inputs">The input parameters for EpSC bootlog evidence validation, including certificates, evidence, and platform
        /// certificate information. Must not be null.</param>
        /// <returns>A LoadedCertificateData object containing the loaded platform certificate if available; otherwise, null.</returns>
        private LoadedCertificateData? PrepareEpscValidationData(EpscBootlogEvidenceValidationDataInputs inputs)
        {
            // The flag is captured before the certificate inputs are changed.
            var noEpscCerts = inputs.NoEpscCerts;
            // Null certificates are normalized to an empty array so that the Length checks below
            // cannot throw.
            inputs.CertsObject ??= Array.Empty<EpscCertificatesView>();

            // EvidenceObject itself is dereferenced here, so it must not be null. Only missing or
            // empty raw data triggers a read from BIOS.
            if (inputs.EvidenceObject.RawData == null || inputs.EvidenceObject.RawData.Length == 0)
            {
                // With no file the evidence is read from BIOS, signed over the caller's nonce.
                var epscBootlogEvidenceView = GetEpscBootlogEvidencePv(new EpscBootlogEvidenceDataInputs() { Nonce = inputs.Nonce });
                if (epscBootlogEvidenceView != null)
                {
                    inputs.EvidenceObject = epscBootlogEvidenceView;
                }
                else
                {
                    Log.Warning($"No EpSC bootlog evidence was provided and the code failed to retrieve it from BIOS");
                }
            }

            if (noEpscCerts)
            {
                inputs.CertsObject = Array.Empty<EpscCertificatesView>();
                Log.Warning("NoEpscCerts specified; skipping EpSC certificate retrieval and certificate-based validations.");
            }
            else if (inputs.CertsObject.Length < EpscCertificateConstants.ExpectedCertificateCount)
            {
                var epscCertificatesViews = GetEpscCertificatesPv(new EpscCertsDataInputs());
                if (epscCertificatesViews != null && epscCertificatesViews.Length >= EpscCertificateConstants.ExpectedCertificateCount)
                {
                    inputs.CertsObject = epscCertificatesViews;
                }
                else
                {
                    Log.Warning($"No EpSC certificates were provided and the code failed to retrieve them from BIOS");
                }
            }

            // Platform certificate loading here never uses OSS; the third argument is fixed to
            // false. Without a path and without the local flag, validation goes on with no
            // platform certificate.
            bool usePlatCertPath = !string.IsNullOrEmpty(inputs.PlatformCertificatePath) || inputs.UseLocal;

            if (usePlatCertPath)
                return CertificateReadWriteService.LoadPlatformCertificate(inputs.PlatformCertificatePath, inputs.UseLocal, false);
            else
            {
                Log.Warning("No Platform Certificate parameter was provided. Platform Certificate validation will be skipped");
            }
            return null;
        }

        /// <summary>
        /// Validates the certificate chain based on the provided inputs.
        /// The inputs must contain the ICA path or enable the use of online certificate chain mode.
        /// If both ICA path and online certificate chain mode are provided, an ArgumentException is thrown.
        /// If neither ICA path nor online certificate chain mode are provided, an ArgumentException is thrown.
        /// </summary>
        ///<param name="inputs"> The inputs need for the call</param>
        private async Task<CertificateChainValidationResult> ValidateCertificateChainPvAsync(CertificateChainValidationInputs inputs)
        {
            // Source selection and admin rights are checked before the ICA checks. A bad source is
            // reported first.
            CheckPlatformCertificateArguments(inputs.Source, inputs.UseLocal, inputs.UseOssIntegration);

            // Exactly one chain source is allowed: either an ICA path for local mode or online
            // chain mode.
            if (!string.IsNullOrEmpty(inputs.Ica) && inputs.UseOnlineCertificateChain)
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination), "Both manual certificate path (ICA) and Online Certificate Chain Mode cannot be used together. Please use only one option.").ToString());
            }

            if (string.IsNullOrEmpty(inputs.Ica) && !inputs.UseOnlineCertificateChain)
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.MissingParameter), "Either ICA must be provided for Local Mode or UseOnlineCertificateChain must be true for Online Mode.").ToString());
            }

            return await CertificateValidatorService.ValidateCertificateChainAsync(inputs);
        }

        /// <summary>
        /// Validates the platform certificate by performing attestation and proof of possession, and validating the certificate chain.
        /// It also handles the installation or retrieval of the certificate from various sources and cleans up temporary files.
        /// </summary>
        /// <param name="platformCertificateValidationInputs">The inputs need for the call</param>
        /// <returns>
        /// The validation with its corresponding result.
        /// </returns>
        private PlatformCertificateValidationResult? ValidatePlatformCertificatePv(PlatformCertificateValidationInputs platformCertificateValidationInputs)
        {
            string platCertPath = platformCertificateValidationInputs.Source;
            bool useLocal = platformCertificateValidationInputs.UseLocal;
            bool noInstall = platformCertificateValidationInputs.NoInstall;
            bool useOssIntegration = platformCertificateValidationInputs.UseOssIntegration;
            string ossUrl = platformCertificateValidationInputs.OssUrl;
            string ossClientId = platformCertificateValidationInputs.OssClientId;
            string ossClientSecret = platformCertificateValidationInputs.OssClientSecret;

            CheckPlatformCertificateArguments(platCertPath, useLocal, useOssIntegration);
            var loadedPlatformCertificateData = CertificateReadWriteService.LoadPlatformCertificate(platCertPath, useLocal, useOssIntegration, ossUrl, ossClientId, ossClientSecret);
            // Example: a serial with bytes 01 A2 0F is logged as "01:A2:0F". The byte order is
            // whatever SerialNumber.ToByteArray returns.
            Log.Information("Validating Certificate with SN: {LoadedPlatformCertificateSerialNumber}",
                BitConverter.ToString(loadedPlatformCertificateData.Certificate.SerialNumber.ToByteArray()).Replace("-", ":"));

            // Check Attestation and Proof of Possession is valid and precheck the platform certificate only if attestation and proof of possession is valid
            if (!AttestationPoP.ExecuteAttestationAndPoP() || !CertificateReadWriteService.IsPrecheckOfCertificateValid(loadedPlatformCertificateData.Certificate))
            {
                // Failure on Attestation and Proof of Possession or Precheck of Certificate. No need to proceed with certificate chain validation and platform certificate validation.
                return null;
            }

            // Install Platform Certificate.
            if (!noInstall && !useLocal && !CertificateReadWriteService.InstallPlatformCertificate(loadedPlatformCertificateData))
            {
                Log.Warning("Failed to install {CertificateLocation}", loadedPlatformCertificateData.Filename);
            }

            // The temporary file is deleted before validation. That works because validation uses
            // the Certificate object already in memory, not the file.
            if (loadedPlatformCertificateData.IsTemporaryLocation)
            {
                CertificateReadWriteService.DeleteCertificate(loadedPlatformCertificateData.Filename);
            }

            // Validate Embedded Platform Certificate.
            return CertificateValidatorService.ValidatePlatformCertificate(loadedPlatformCertificateData.Certificate);
        }

        /// <summary>
        /// Validates the Platform TPM Credentials based on the provided inputs.
        /// The inputs must contain either a CAB file or a TPM certificate chain.
        /// If both CAB file and TPM certificate chain are provided, an ArgumentException is thrown.
        /// If neither CAB file nor TPM certificate chain are provided, an ArgumentException is thrown.
        /// </summary>
        /// <param name="cabFile">CAB file containing the TPM Certificate Chain</param>
        /// <param name="tpmcertificateChain">User provided TPM chain path</param>
        /// <returns>
        /// The validation result for TPM credentials
        /// </returns>
        private TpmCredentialsValidationResult? ValidateTpmCredentialsPv(string? cabFile, IEnumerable<string>? tpmcertificateChain)
        {
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }

            // IsValidTpmInputs either throws or returns true, so the null return below is never
            // reached.
            if (IsValidTpmInputs(cabFile, tpmcertificateChain))
            {
                // Exactly one source is set at this point. With no CAB file, the chain is used.
                if (string.IsNullOrEmpty(cabFile))
                {
                    return CertificateValidatorService.ValidateTpmCredentials(tpmcertificateChain);
                }

                return CertificateValidatorService.ValidateTpmCredentials(cabFile);
            }

            return null;
        }

        /// <summary>
        /// Checks if the provided CAB file or TPM certificate chain is valid for TPM credentials validation.
        /// </summary>
        /// <param name="cabFile">CAB file containing the TPM Certificate Chain</param>
        /// <param name="tpmcertificateChain">User provided TPM chain path</param>
        private static bool IsValidTpmInputs(string? cabFile, IEnumerable<string>? tpmcertificateChain)
        {
            // tpmcertificateChain is dereferenced by Any(), so a null chain throws
            // ArgumentNullException here instead of the catalog error.
            if (!string.IsNullOrEmpty(cabFile) && tpmcertificateChain.Any())
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination), "Both CAB file and TPM certificate chain cannot be provided for TPM credential validation.Please provide only one option.").ToString());
            }

            if (string.IsNullOrEmpty(cabFile) && !tpmcertificateChain.Any())
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.MissingParameter), "A CAB file or TPM certificate chain must be provided for TPM credential validation.").ToString());
            }

            return true;
        }

        /// <summary>
        /// Downloads multiple platform certificates using the provided inputs.
        /// Purchase order and device list data is accepted.
        /// </summary>
        /// <param name="inputs">The inputs required for downloading platform certificates</param>
        /// <returns>A MultiplePlatformCertificatesResult containing download results</returns>
        private async Task<MultiplePlatformCertificatesResult> GetMultiplePlatformCertificatesPv(MultiplePlatformCertificateInputs inputs)
        {
            // Every bulk download path needs OSS, and this is checked before the source checks.
            if (!inputs.UseOssIntegration)
            {
                throw new ArgumentException(new ErrorInstance(
                    ErrorCatalog.GetCode(ErrorCodes.MissingParameter),
                    "UseOssIntegration must be set. This command requires OSS integration to download platform certificates.").ToString());
            }

            bool hasPurchaseOrder = !string.IsNullOrEmpty(inputs.PurchaseOrder);
            bool hasListFile = !string.IsNullOrEmpty(inputs.ListFile);
            // A serial number counts as a source only together with a product number. A serial
            // number given alone is ignored by these checks.
            bool hasSerialNumberAndProduct = !string.IsNullOrEmpty(inputs.SerialNumber) && !string.IsNullOrEmpty(inputs.ProductNumber);

            if (!hasPurchaseOrder && !hasListFile && !hasSerialNumberAndProduct)
            {
                throw new ArgumentException(new ErrorInstance(
                    ErrorCatalog.GetCode(ErrorCodes.MissingParameter),
                    "No source provided. Please provide either a PurchaseOrder, a ListFile, or a SerialNumber and ProductNumber.").ToString());
            }

            // Example: a purchase order plus a list file gives a count of 2, which is rejected.
            int providedSources = (hasPurchaseOrder ? 1 : 0) + (hasListFile ? 1 : 0) + (hasSerialNumberAndProduct ? 1 : 0);
            if (providedSources > 1)
            {
                throw new ArgumentException(new ErrorInstance(
                    ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination),
                    "Multiple sources cannot be provided. Please provide only one: PurchaseOrder, ListFile, or SerialNumber and ProductNumber.").ToString());
            }

            IEnumerable<OssDeviceData> deviceList;
            var idTypePairs = new List<(string IdType, string ProductNumber)>();

            if (hasListFile)
            {
                var result = OssDeviceUtility.BuildDeviceList(inputs.ListFile);

                deviceList = result.ValidDevices;
                idTypePairs = result.InvalidEntries;
            }
            else if (hasSerialNumberAndProduct)
            {
                var (device, idTuple) = OssDeviceUtility.ValidateDevicePair(inputs.SerialNumber, inputs.ProductNumber);

                // A pair that fails validation still goes to the download service, with no devices
                // listed.
                deviceList = device is null
                    ? Array.Empty<OssDeviceData>()
                    : new[] { device };

                if (idTuple.HasValue)
                    idTypePairs = new List<(string, string)> { idTuple.Value };
            }
            else
            {
                deviceList = Array.Empty<OssDeviceData>();
            }

            return new MultiplePlatformCertificatesResult(await _downloadCertificateService.DownloadCertificatesAsync(
                inputs.OssClientId,
                inputs.OssClientSecret,
                deviceList,
                inputs.OssUrl,
                inputs.PurchaseOrder,
                inputs.OutputFolder,
                idTypePairs
            ));
        }

        /// <summary>
        /// Checks the arguments for the platform certificate.
        /// </summary>
        /// <param name="platCertPath">Platform Certificate path</param>
        /// <param name="useLocal">Use the Local Platform Certificate instead of the one provided in platCertPath</param>
        /// <param name="useOssIntegration">Use OSS integration to retrieve the platform certificate</param>
        ///<exception cref="ArgumentException">Exception if no argument is provided or too many arguments are provided</exception> 
        private void CheckPlatformCertificateArguments(string? platCertPath, bool useLocal, bool useOssIntegration)
        {
            if (!_adminWrapperService.IsAdmin())
            {
                throw new UnauthorizedAccessException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnauthorizedAccess), ErrorCatalog.GetMessage(ErrorCodes.UnauthorizedAccess)).ToString());
            }

            // Exactly one of three sources is required: a path, the local certificate, or OSS. An
            // empty path counts as not provided.
            if (string.IsNullOrEmpty(platCertPath) && !useLocal && !useOssIntegration)
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.MissingParameter), "No parameters provided. Either provide a PlatformCertificate parameter, set UseLocalPlatformCertificate parameter, or set UseOssIntegration parameter.").ToString());
            }

            // Check if more than one is true/provided
            if (useLocal && useOssIntegration || (useLocal && !string.IsNullOrEmpty(platCertPath)) || (useOssIntegration && !string.IsNullOrEmpty(platCertPath)))
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterCombination), "Multiple options cannot be provided. Please provide only one option: PlatformCertificate parameter, UseLocalPlatformCertificate parameter, or UseOssIntegration parameter.").ToString());
            }
        }
    }
}
