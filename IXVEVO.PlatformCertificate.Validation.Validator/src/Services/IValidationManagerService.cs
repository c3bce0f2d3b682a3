using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services
{
    /// <summary>
    /// Contract for the validator's operations: running command-line requests, collecting platform
    /// data, reading and validating platform certificates and chains, checking TPM credentials, and
    /// handling EPSC certificates and bootlog evidence. Bootlog validation has two entry points
    /// that take the same input type: one reads the evidence from files and one does not, so
    /// changes to that input type affect both. ValidateTpmCredentials takes a cab file path and the
    /// chain directly instead of an inputs object, so new options for it change this signature and
    /// every implementation.
    /// </summary>
    public interface IValidationManagerService
    {

        /// <summary>
        /// Execute the validation functionalities
        /// </summary>
        /// <param name="commandLineData"> The command line settings</param>
        void Execute(CommandLineData commandLineData);
        /// <summary>
        /// Retrieve collected platform certificate data
        /// </summary>
        PlatformCertificateSystemDataView GetPlatformData();

        /// <summary>
        /// Retrieve EPSC certs
        /// </summary>
        EpscCertificatesView[] GetEpscCertificates(EpscCertsDataInputs inputs);


        /// <summary>
        /// Retrieve the EPSC bootlog evidence
        /// </summary>

        EpscBootlogEvidenceView GetEpscBootlogEvidence(EpscBootlogEvidenceDataInputs inputs);

        /// <summary>
        /// Validate an EPSC bootlog evidence from files
        /// </summary>
        /// <param name="inputs">Bootlog validation inputs from files</param>

        EpscBootloaderEvidenceReport ValidateEpscBootlogEvidenceFromFiles(EpscBootlogEvidenceValidationDataInputs inputs);

        /// <summary>
        /// Validates an EPSC bootlog evidence
        /// </summary>
        /// <param name="inputs">Bootlog validation inputs</param>

        EpscBootloaderEvidenceReport ValidateEpscBootlogEvidence(EpscBootlogEvidenceValidationDataInputs inputs);

        /// <summary>
        /// Retrieve collected platform certificate data
        /// </summary>
        /// <param name="inputs">Input for parsing a platform certificate</param>
        /// <returns> A platform certificate view</returns>
        PlatformCertificateDataView GetPlatformCertificateData(PlatformCertificateDataInputs inputs);

        /// <summary>
        /// Validate the certificate chain
        /// </summary>
        /// <param name="certificateChainValidationInputs"> Inputs for the certificate chain validation</param>
        CertificateChainValidationResult ValidateCertificateChain(CertificateChainValidationInputs certificateChainValidationInputs);

        /// <summary>
        /// Validate a complete platform certificate
        /// </summary>
        /// <param name="platformCertificateValidationInputs">Platform certificate validation inputs</param>
        /// <returns>Validation result</returns>
        PlatformCertificateValidationResult ValidatePlatformCertificate(PlatformCertificateValidationInputs platformCertificateValidationInputs);

        /// <summary>
        /// Validate TPM credentials
        /// </summary>
        /// <param name="cabFile"> the cab file path</param>
        /// <param name="tpmcertificateChain"> the TPM certificate chain</param>
        TpmCredentialsValidationResult ValidateTpmCredentials(string cabFile, IEnumerable<string> tpmcertificateChain);

        /// <summary>
        /// Retrieve collected multiple platform certificate data
        /// </summary>
        /// <param name="inputs">Input for parsing multiple platform certificates</param>
        /// <returns> Multiple platform certificate data</returns>
        MultiplePlatformCertificatesResult GetMultiplePlatformCertificates(MultiplePlatformCertificateInputs inputs);
    }
}
