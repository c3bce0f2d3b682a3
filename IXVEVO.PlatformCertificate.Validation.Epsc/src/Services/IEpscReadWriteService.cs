using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    /// <summary>
    /// Each method reads from whichever source its inputs object names: BIOS, file or byte array.
    /// Certificates come back as X509Certificate2 and evidence as ParsedEpscBootlogEvidence.
    /// </summary>
    public interface IEpscReadWriteService
    {
        /// <summary>
        /// Loads EpSC certificates based on the provided data source
        /// </summary>
        /// <param name="inputs">Unified Input object including Bios, File, or Byte[] Source</param>
        X509Certificate2[] LoadEpscCertificates(EpscCertsDataInputs inputs);

        /// <summary>
        /// Loads EpSC evidence based on the provided data source
        /// </summary>
        /// <param name="inputs">Unified Input object including Bios, File, or Byte[] Source</param>
        /// <returns>Bootlog evidence data</returns>
        Models.ParsedEpscBootlogEvidence LoadEpscBootlogEvidence(EpscBootlogEvidenceDataInputs inputs);
    }
}
