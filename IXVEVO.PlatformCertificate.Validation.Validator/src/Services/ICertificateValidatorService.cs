/*
 * Contract for the main validation steps. It checks a platform attribute certificate, validates a
 * certificate chain asynchronously, and validates TPM credentials either from a CAB file location
 * or from a sequence of chain strings.
 */
using System.Threading.Tasks;
using Org.BouncyCastle.X509;
using Task = System.Threading.Tasks.Task;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using System.Collections.Generic;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

public interface ICertificateValidatorService
{
    PlatformCertificateValidationResult ValidatePlatformCertificate(X509V2AttributeCertificate platformCertificate);

    Task<CertificateChainValidationResult> ValidateCertificateChainAsync(CertificateChainValidationInputs certificateChainValidationInputs);

    TpmCredentialsValidationResult ValidateTpmCredentials(string cabFileLocation);

    TpmCredentialsValidationResult ValidateTpmCredentials(IEnumerable<string> tpmCertificateChain);
}
