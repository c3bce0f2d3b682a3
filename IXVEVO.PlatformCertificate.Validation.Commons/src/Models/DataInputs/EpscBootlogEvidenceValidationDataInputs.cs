/*
 * Record of inputs for checking boot-log evidence. The platform certificate path, local flag and
 * nonce are fixed at creation, while the evidence and certificate views, UUID, file paths and
 * no-certs flag have setters and can change afterwards.
 */
using System;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs
{
    public record EpscBootlogEvidenceValidationDataInputs
    {
        public EpscBootlogEvidenceValidationDataInputs()
        {
            // Starts with an empty evidence view and certificate array, though the nullable types
            // still accept null later.
            EvidenceObject = new EpscBootlogEvidenceView();
            CertsObject = Array.Empty<EpscCertificatesView>();
            PlatformCertificatePath = string.Empty;
            Uuid = string.Empty;
            Nonce = Array.Empty<byte>();
            EvidenceFilepath = string.Empty;
            CertsFilepath = string.Empty;
        }

        public EpscBootlogEvidenceView? EvidenceObject { get; set; }

        public EpscCertificatesView?[]? CertsObject { get; set; }

        public string PlatformCertificatePath { get; init; }

        public bool UseLocal { get; init; }

        public string? Uuid { get; set; }

        public bool NoEpscCerts { get; set; }

        public byte[] Nonce { get; init; }

        public string EvidenceFilepath { get; set; }

        public string CertsFilepath { get; set; }
    }
}
