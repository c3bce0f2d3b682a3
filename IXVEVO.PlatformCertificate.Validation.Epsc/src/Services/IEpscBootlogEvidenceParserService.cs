using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    /// <summary>
    /// Interface for EPSC Bootlog Evidence parser
    /// </summary>
    public interface IEpscBootlogEvidenceParserService
    {
        /// <summary>
        /// Gets parsed EPSC evidence from a passed-in file path
        /// </summary>
        ParsedEpscBootlogEvidence GetEvidenceFromFile(string filePath);

        /// <summary>
        /// Gets parsed EPSC evidence from BIOS with nonce supplied by caller
        /// </summary>
        ParsedEpscBootlogEvidence GetEvidenceFromBios(byte[] nonce);

        /// <summary>
        /// Saves evidence data to a file
        /// </summary>
        void SaveEvidenceToFile(byte[] evidenceData, string filePath);
    }
}
