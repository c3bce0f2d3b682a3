using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services;

/// <summary>
/// Interface for validation services that orchestrates EPSC Bootlog Evidence validation
/// after Public Cmdlet pre-processing of inputs and files. Handles raw EPSC Bootlog Evidence
/// reports and data input processing to produce validation results.
/// </summary>
public interface IEpscBootlogEvidenceValidatorService
{
    /// <summary>
    /// Primary Cmdlet-called method to validate the EPSC Hardware Attestations and create the test report.
    /// Coordinates the validation of EPSC Certificates and Bootlog Evidence data.
    /// </summary>
    /// <param name="inputs">Input data containing raw EPSC Bootlog Evidence and optional reference Nonce</param>
    /// <param name="loadedCertificateData">Platform Certificate and EPSC Certificate Data</param>
    /// <returns>EPSC Bootloader Evidence report with the validation results</returns>
    EpscBootloaderEvidenceReport ValidateEpscBootlogEvidence(EpscBootlogEvidenceValidationDataInputs inputs,
        LoadedCertificateData loadedCertificateData);
}
