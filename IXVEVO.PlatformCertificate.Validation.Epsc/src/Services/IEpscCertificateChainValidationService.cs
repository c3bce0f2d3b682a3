/*
 * Declares one chain-check operation that takes evidence inputs plus already loaded certificate
 * data and returns its results as an evidence report.
 */
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services;

/// <summary>
/// Interface for EpSC certificate chain validation service
/// </summary>
public interface IEpscCertificateChainValidationService
{
    /// <summary>
    /// Returns the same report type as the bootlog evidence validator.
    /// </summary>
    EpscBootloaderEvidenceReport DoCertificateChainValidation(EpscBootlogEvidenceValidationDataInputs inputs, LoadedCertificateData loadedCertificateData);
}
