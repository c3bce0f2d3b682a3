using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Utilities
{
    /// <summary>
    /// Utility class for performing sanity checks on parsed EpSC Bootlog Evidence data against expected values and known constants.
    /// </summary>
    public static class EpscBootlogEvidenceSanityChecker
    {
        /// <summary>
        /// Performs sanity checks on the parsed EpSC evidence against expected values and known constants.
        /// </summary>
        /// <param name="parsedEvidence">The parsed EpSC evidence to validate.</param>
        /// <exception cref="EpscBootlogEvidenceValidationException">Thrown when critical validation checks fail.</exception>
        public static void ValidateParsedEvidence(ParsedEpscBootlogEvidence parsedEvidence)
        {
            // Version validation
            ValidateEvidenceVersion(parsedEvidence);

            // ECR Tags validation
            ValidateEcrTags(parsedEvidence);

            // Evidence size validation
            ValidateEvidenceSize(parsedEvidence);
        }
        /// <summary>
        /// Validates the evidence version against expected values.
        /// </summary>
        /// <param name="parsedEvidence">The parsed evidence data.</param>
        private static void ValidateEvidenceVersion(ParsedEpscBootlogEvidence parsedEvidence)
        {
            // Currently, only version 1 evidence is supported
            // Version mismatches only log a warning and parsing continues, so evidence of another
            // version is still read with the version 1 offsets.
            var actualVersion = parsedEvidence.Version;
            if (actualVersion != EpscCertificateConstants.ExpectedEvidenceVersion)
            {
                // Currently, only version 1 evidence is supported so actualVersion !=1 would be a non-use case.
                Log.Warning("EpSC evidence version ({ActualVersion}) is unknown", actualVersion, EpscCertificateConstants.ExpectedEvidenceVersion);
            }
        }
        /// <summary>
        /// Validates the ECR tags against expected values.
        /// </summary>
        /// <param name="parsedEvidence">The parsed evidence data.</param>
        private static void ValidateEcrTags(ParsedEpscBootlogEvidence parsedEvidence)
        {
            // BitConverter.ToString gives "AA-BB-..." in uppercase; dropping the dashes lets the
            // tag compare directly with the uppercase expected tags below.
            var ecr0Tag = BitConverter.ToString(parsedEvidence.Ecr0.Tag).Replace("-", "");
            var ecr1Tag = BitConverter.ToString(parsedEvidence.Ecr1.Tag).Replace("-", "");

            // Both section tags must match; a wrong tag usually means the buffer is shifted or is
            // not evidence at all, so this check is fatal, unlike the version and size checks.
            if (ecr0Tag != EpscCertificateConstants.ExpectedEcr0Tag || ecr1Tag != EpscCertificateConstants.ExpectedEcr1Tag)
            {
                throw EpscBootlogEvidenceValidationException.DataProcessingFailed("Unable to find expected EpSC Evidence ECR0/ECR1 tags");
            }
        }

        /// <summary>
        /// Validates the evidence size against the buffer length of 645 bytes.
        /// </summary>
        /// <param name="parsedEvidence">The parsed evidence data.</param>
        private static void ValidateEvidenceSize(ParsedEpscBootlogEvidence parsedEvidence)
        {
            // A null buffer counts as zero length, so this check never throws.
            var rawDataLength = parsedEvidence.RawData?.Length ?? 0;

            // Extra trailing bytes are tolerated: the parser reads only the first 645 bytes, and
            // shorter buffers are already rejected before parsing.
            if (rawDataLength > EpscCertificateConstants.StandardEvidenceSize)
            {
                Log.Warning("EpSC evidence length of {ActualLength} bytes is bigger than version 1 definition ({ExpectedLength} bytes), parsing first {ParseLength} bytes", rawDataLength, EpscCertificateConstants.StandardEvidenceSize, EpscCertificateConstants.StandardEvidenceSize);
            }
        }
    }
}
