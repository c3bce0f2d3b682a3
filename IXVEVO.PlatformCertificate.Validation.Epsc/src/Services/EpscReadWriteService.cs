/*
 * Chooses the source for EpSC certificates and bootlog evidence. A non-empty input file path wins;
 * otherwise data is read from BIOS and, when an output path is given, saved there before being
 * returned. Parsing and saving are delegated to the two parser services, which default to concrete
 * instances when none is injected.
 */
using System.Security.Cryptography.X509Certificates;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Services
{
    /// <summary>
    /// Service for handling EpSC WMI operations including certificate parsing and BIOS extraction.
    /// Now implements proper interface-based dependency injection for better testability.
    /// </summary>
    public class EpscReadWriteService(IEpscCertificateParserService? epscCertificateParserService = null,
                                      IEpscBootlogEvidenceParserService? epscBootlogEvidenceParserService = null) : IEpscReadWriteService
    {
        /// <summary>
        /// Defaults are created once per instance, so a caller that passes null gets the real
        /// BIOS-backed parsers.
        /// </summary>
        private readonly IEpscCertificateParserService _epscCertificateParserService = epscCertificateParserService ?? new EpscCertificateParserService();
        private readonly IEpscBootlogEvidenceParserService _epscBootlogEvidenceParserService = epscBootlogEvidenceParserService ?? new EpscBootlogEvidenceParserService();

       /// <inheritdoc />
        public X509Certificate2[] LoadEpscCertificates(EpscCertsDataInputs inputs)
        {
            // When InFile is set, OutFile is ignored, so nothing is written back when loading from
            // a file.
            if (!string.IsNullOrEmpty(inputs.InFile))
            {
                Serilog.Log.Verbose("Loading EpSC certificates from file: {InFile}", inputs.InFile);
                return _epscCertificateParserService.ParseCertificatesFromFile(inputs.InFile);
            }
            else
            {
                Serilog.Log.Verbose("Extracting EpSC certificates from BIOS");
                var certificates = _epscCertificateParserService.ParseCertificatesFromBios();

                // Save to file if OutFile is specified
                if (!string.IsNullOrEmpty(inputs.OutFile))
                {
                    Serilog.Log.Verbose("Saving EpSC certificates to file: {OutFile}", inputs.OutFile);
                    // Saving happens even when BIOS returned an empty array, which writes an empty
                    // file.
                    _epscCertificateParserService.SaveCertificatesToFile(certificates, inputs.OutFile);
                }

                return certificates;
            }
        }

        /// <summary>
        /// Handle reading of EpSC bootlog evidence from file or BIOS.
        /// </summary>
        /// <param name="inputs">EpSC bootlog evidence data inputs.</param>
        /// <returns>Parsed EpSC bootlog evidence.</returns>
        /// <exception cref="CertificateDownloadException">Thrown when evidence extraction fails.</exception>
        public ParsedEpscBootlogEvidence? LoadEpscBootlogEvidence(EpscBootlogEvidenceDataInputs inputs)
        {
            if (!string.IsNullOrEmpty(inputs.InFile))
            {
                // A nonce only reaches the parser on the BIOS path; here a supplied nonce is
                // warned about and then dropped.
                if (inputs.Nonce != null && inputs.Nonce.Length > 0)
                {
                    Serilog.Log.Warning("Input nonce was provided but it is not used when reading pre-existing evidence from a file");
                }

                Serilog.Log.Verbose("Loading EpSC bootlog evidence from file: {InFile}", inputs.InFile);
                return _epscBootlogEvidenceParserService.GetEvidenceFromFile(inputs.InFile);
            }
            else
            {
                Serilog.Log.Verbose("Extracting EpSC bootlog evidence from BIOS with nonce: {HasNonce}",
                    inputs.Nonce != null && inputs.Nonce.Length > 0);
                // A null or empty nonce is passed through as given, and how it is handled is left
                // to the evidence parser.
                var evidence = _epscBootlogEvidenceParserService.GetEvidenceFromBios(inputs.Nonce);

                // Save to file if OutFile is specified
                if (!string.IsNullOrEmpty(inputs.OutFile))
                {
                    // When evidence is null, nothing is saved and null is returned to the caller;
                    // when it is saved, only the raw bytes are written, not the parsed fields.
                    if (evidence?.RawData != null)
                    {
                        Serilog.Log.Verbose("Saving EpSC bootlog evidence to file: {OutFile}", inputs.OutFile);
                        _epscBootlogEvidenceParserService.SaveEvidenceToFile(evidence.RawData, inputs.OutFile);
                    }
                }

                return evidence;
            }
        }
    }
}
