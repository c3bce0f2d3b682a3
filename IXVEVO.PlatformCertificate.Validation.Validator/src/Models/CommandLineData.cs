/*
 * Collects the parsed command-line options as settable properties and turns them into the separate
 * input objects used by each operation. Each As method builds a new input object from the current
 * property values, so options must be set before it is called. Several options feed more than one
 * input type. Every string property, array and sequence starts empty rather than null.
 */
using System;
using System.Collections.Generic;

using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class CommandLineData
    {
        public string IcaCertificate { get; set; } = string.Empty;

        /// <summary>
        /// Passed on as Source in the platform and chain validation inputs, and as
        /// PlatformCertificatePath in the certificate data and EPSC evidence validation inputs.
        /// </summary>
        public string PlatformCertificate { get; set; } = string.Empty;

        public bool IsValidateCertificateChainPresent { get; set; }

        public bool IsValidateTpmCredentialsPresent { get; set; }

        public bool NoInstallPlatformCertificate { get; set; }

        public bool ValidatePlatformCertificate { get; set; }

        public bool GetPlatformData { get; set; }

        public bool GetPlatformCertificateData { get; set; }

        /// <summary>
        /// Copied into the platform validation, chain validation, certificate data and EPSC
        /// evidence validation inputs, so this one switch affects all four.
        /// </summary>
        public bool UseLocalPlatformCertificate { get; set; }

        public bool UseOnlineCertificateChain { get; set; }

        public bool ValidateRevocation { get; set; }

        /// <summary>
        /// This flag and the three settings after it travel together into the platform validation,
        /// chain validation, certificate data and multiple-certificate inputs.
        /// </summary>
        public bool UseOssIntegration { get; set; }

        public string OssUrl { get; set; } = string.Empty;

        public string OssClientId { get; set; } = string.Empty;

        public string OssClientSecret { get; set; } = string.Empty;

        public string CabFile { get; set; } = string.Empty;

        public IEnumerable<string> TpmCertificateChain { get; set; } = Array.Empty<string>();

        public bool GetEpscCerts { get; set; }

        /// <summary>
        /// EpscInFile and EpscOutFile are shared by the EPSC certificate inputs and the boot log
        /// evidence inputs; which one receives them depends on which As method the caller picks.
        /// </summary>
        public string EpscInFile { get; set; } = string.Empty;

        public string EpscOutFile { get; set; } = string.Empty;

        public bool GetEpscBootlogEvidence { get; set; }

        public bool ValidateEpscBootlogEvidence { get; set; }

        /// <summary>
        /// Starts as a fresh empty view rather than null, so
        /// AsEpscBootlogEvidenceValidationDataInputs always has an object to pass.
        /// </summary>
        public EpscBootlogEvidenceView EpscEvidenceObject { get; set; } = new();

        public EpscCertificatesView[] EpscCertsObject { get; set; } = Array.Empty<EpscCertificatesView>();

        public string Uuid { get; set; } = string.Empty;

        /// <summary>
        /// Sent to both the boot log evidence inputs and the evidence validation inputs.
        /// </summary>
        public byte[] EpscNonce { get; set; } = Array.Empty<byte>();

        public string EpscEvidenceFilepath { get; set; } = string.Empty;

        public string EpscCertsFilepath { get; set; } = string.Empty;

        public bool NoEpscCerts { get; set; }

        public string PurchaseOrder { get; set; } = string.Empty;

        public string SerialNumber { get; set; } = string.Empty;

        public string ProductNumber { get; set; } = string.Empty;

        public string ListFile { get; set; } = string.Empty;

        public string OutputFolder { get; set; } = string.Empty;

        public bool GetMultiplePlatformCertificates { get; set; } = false;

        public PlatformCertificateValidationInputs AsPlatformCertificateValidationInputs()
        {
            return new PlatformCertificateValidationInputs
            {
                Source = PlatformCertificate,
                NoInstall = NoInstallPlatformCertificate,
                UseLocal = UseLocalPlatformCertificate,
                UseOssIntegration = UseOssIntegration,
                OssUrl = OssUrl,
                OssClientId = OssClientId,
                OssClientSecret = OssClientSecret
            };
        }

        /// <summary>
        /// Carries the same certificate source, local flag and service settings as the platform
        /// validation inputs, plus the intermediate CA, online chain and revocation switches.
        /// </summary>
        public CertificateChainValidationInputs AsCertificateChainValidationInputs()
        {
            return new CertificateChainValidationInputs
            {
                Ica = IcaCertificate,
                Source = PlatformCertificate,
                UseLocal = UseLocalPlatformCertificate,
                UseOnlineCertificateChain = UseOnlineCertificateChain,
                ValidateRevocation = ValidateRevocation,
                UseOssIntegration = UseOssIntegration,
                OssUrl = OssUrl,
                OssClientId = OssClientId,
                OssClientSecret = OssClientSecret
            };
        }

        public PlatformCertificateDataInputs AsPlatformCertificateDataInputs()
        {
            return new PlatformCertificateDataInputs
            {
                PlatformCertificatePath = PlatformCertificate,
                UseLocal = UseLocalPlatformCertificate,
                UseOssIntegration = UseOssIntegration,
                OssUrl = OssUrl,
                OssClientId = OssClientId,
                OssClientSecret = OssClientSecret
            };
        }

        public EpscCertsDataInputs AsEpscCertsDataInputs()
        {
            return new EpscCertsDataInputs
            {
                InFile = EpscInFile,
                OutFile = EpscOutFile
            };
        }

        public EpscBootlogEvidenceDataInputs AsEpscBootlogEvidenceDataInputs()
        {
            return new EpscBootlogEvidenceDataInputs
            {
                InFile = EpscInFile,
                OutFile = EpscOutFile,
                Nonce = EpscNonce
            };
        }

        /// <summary>
        /// Gathers the evidence and certificate views together with their file paths, the nonce,
        /// Uuid and the NoEpscCerts switch, along with the platform certificate path and local
        /// flag.
        /// </summary>
        public EpscBootlogEvidenceValidationDataInputs AsEpscBootlogEvidenceValidationDataInputs()
        {
            return new EpscBootlogEvidenceValidationDataInputs
            {
                EvidenceObject = EpscEvidenceObject,
                CertsObject = EpscCertsObject,
                PlatformCertificatePath = PlatformCertificate,
                UseLocal = UseLocalPlatformCertificate,
                Nonce = EpscNonce,
                Uuid = Uuid,
                NoEpscCerts = NoEpscCerts,
                EvidenceFilepath = EpscEvidenceFilepath,
                CertsFilepath = EpscCertsFilepath
            };
        }

        /// <summary>
        /// Uses only the service settings and the device selection options; no certificate path is
        /// passed.
        /// </summary>
        public MultiplePlatformCertificateInputs AsMultiplePlatformCertificateInputs()
        {
            return new MultiplePlatformCertificateInputs
            {
                UseOssIntegration = UseOssIntegration,
                OssUrl = OssUrl,
                OssClientId = OssClientId,
                OssClientSecret = OssClientSecret,
                PurchaseOrder = PurchaseOrder,
                SerialNumber = SerialNumber,
                ProductNumber = ProductNumber,
                ListFile = ListFile,
                OutputFolder = OutputFolder,
            };
        }
    }
}
