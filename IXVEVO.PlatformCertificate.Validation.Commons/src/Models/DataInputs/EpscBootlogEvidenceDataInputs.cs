/*
 * Init-only record holding input and output file paths and a nonce, which default to empty strings
 * and a shared empty array rather than null.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs
{
    public record EpscBootlogEvidenceDataInputs
    {
        public EpscBootlogEvidenceDataInputs()
        {
            InFile = string.Empty;
            OutFile = string.Empty;
            Nonce = Array.Empty<byte>();
        }

        public string InFile { get; init; }
        public string OutFile { get; init; }

        /// <summary>
        /// Nonce for QuoteEX
        /// </summary>
        public byte[] Nonce { get; init; }
    }
}
