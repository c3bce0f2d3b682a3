/*
 * Defines the numeric codes that the validation tooling reports. Each code carries a
 * DescriptionAttribute holding a message for the user. The codes are grouped by range: 200 for
 * success, 1xxx for privilege, 2xxx for bad input parameters, 3xxx for failures while processing
 * data or calling a subsystem, 4xxx for failed checks and remote operations, and 9999 as the
 * catch-all.
 */
using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    /// <summary>
    /// Every member has an explicit value, so inserting or reordering members leaves existing
    /// numbers unchanged. ToString returns the member name, so the message text has to be read by
    /// reflecting on the field's DescriptionAttribute.
    /// </summary>
    public enum ErrorCodes
    {
        /// <summary>
        /// Success is 200, not 0, so default(ErrorCodes) is a zero that matches no named member.
        /// </summary>
        [Description("Success")]
        Success = 200,
        [Description("This command must be run as an administrator. Please restart PowerShell with elevated privileges.")]
        UnauthorizedAccess = 1001,
        /// <summary>
        /// The 2xxx codes separate a missing parameter, a conflicting combination, a wrong value
        /// and a malformed value.
        /// </summary>
        [Description("One or more required parameters were not provided. Please specify all mandatory parameters and try again")]
        MissingParameter = 2001,
        [Description("The combination of parameters provided is invalid. Please review the command usage and provide a valid set of parameters.")]
        InvalidParameterCombination = 2002,
        [Description("One or more parameters have invalid values. Please verify the parameter values and try again.")]
        InvalidParameterValue = 2003,
        [Description("One or more parameters have an invalid format or structure. Please verify the format and try again.")]
        InvalidParameterFormat = 2004,
        /// <summary>
        /// The 3xxx codes cover operations that could not complete, such as TPM, WMI, CAB or
        /// certificate handling.
        /// </summary>
        [Description("A TPM operation Error has occurred.")]
        TpmOperationError = 3001,
        [Description("An Error has occurred during Attestation.")]
        AttestationProcessingError = 3002,
        [Description("Certificate processing failed. The certificate may be invalid, expired, or missing.")]
        CertificateProcessingError = 3003,
        [Description("A WMI operation Error has occurred.")]
        WMIOperationError = 3004,
        [Description("An error occurred while processing the CAB file. The file may be corrupted, inaccessible, or not a valid CAB archive.")]
        CabFileProcessingError = 3005,
        [Description("An invalid configuration exists.")]
        InvalidConfigurationError = 3006,
        [Description("Exceeded maximum file size.")]
        FileSizeExceededError = 3007,
        [Description("An error occurred while processing EpSC bootlog data.")]
        EpscBootlogDataProcessingError = 3008,
        [Description("Unsupported certificate format provided.")]
        UnsupportedCertificateFormat = 3009,
        [Description("A call into a system library or API failed.")]
        LibraryOrApiIntegrationError = 3010,
        /// <summary>
        /// Most 4xxx codes report a check that did not pass: signature, possession, attestation,
        /// properties or pre-check. Codes 4008 to 4011 cover OSS and EPSC operations.
        /// </summary>
        [Description("Signature verification failed. The data may have been tampered with.")]
        FailedSignatureVerification = 4001,
        [Description("Proof of Possession failed.")]
        FailedProofOfPosession = 4002,
        [Description("Atestation Failed.")]
        FailedAttestation = 4003,
        [Description("Property validation failed. The platform certificate properties do not match the expected platform data.")]
        FailedComponentVerification = 4004,
        [Description("Platform Certificate pre-check failed. The certificate holder data (endorsement key) does not match the data on the local device, or an error occurred during validation.")]
        FailedPreCheckValidation = 4005,
        [Description("EPSC Bootlog Evidence Validation failed.")]
        FailedEpscBootlogEvidenceValidation = 4006,
        [Description("An Error has occured during TPM credential validation.")]
        FailedTpmCredentialValidation = 4007,
        [Description("OSS authentication failed.")]
        OssAuthenticationFailed = 4008,
        [Description("OSS API request failed.")]
        OssApiRequestFailed = 4009,
        [Description("EPSC Certificates operation failed.")]
        FailedEpscCertificatesOperation = 4010,
        [Description("EPSC Bootlog Evidence operation failed.")]
        FailedEpscBootlogEvidenceOperation = 4011,
        /// <summary>
        /// At 9999, this code lies outside every grouped range.
        /// </summary>
        [Description("An Unknown Error has occurred.")]
        UnknownError = 9999
    }

}
