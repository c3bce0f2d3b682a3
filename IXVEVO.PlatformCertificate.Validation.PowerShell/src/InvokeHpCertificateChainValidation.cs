using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters;
using IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;
using System.IO;
using System.Management.Automation;

namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Commands;

/// <summary>
/// Cmdlet that performs the IXVEVO Certificate Chain Validation for powershell.
/// </summary>
[Cmdlet(VerbsLifecycle.Invoke, HpCertificateValidationParameters.CommandName)]
[OutputType(typeof(CertificateChainValidationResult))]
public class InvokeHpCertificateChainValidation : PSCmdlet
{
    /// <summary>
    /// Parameter for ICA Certificates file URL or Absolute location of it.
    /// </summary>
    [Parameter(Mandatory = false)]
    [ValidateNotNullOrEmpty]
    public string Ica { get; set; } = string.Empty;

    /// <summary>
    /// Parameter for HPPlatformCertificate file URL or Absolute location of it.
    /// </summary>
    [Parameter(Mandatory = false)]
    [ValidateNotNullOrEmpty]
    public string PlatformCertificate { get; set; } = string.Empty;

    /// <summary>
    /// When used to signal the tool to use IXVEVO Platform Certificate from working directory or to ignore URL/path from json file.
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter UseLocalPlatformCertificate { get; set; } = false;

    /// <summary>
    /// When used to determine whether online certificate chain(sha384) should be used for validating the certificate chain instead of machine certificate chain.
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter UseOnlineCertificateChain { get; set; } = false;

    /// <summary>
    /// When used to signal revocation status for IXVEVO Platform certificate to be validated.
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter ValidateRevocation { get; set; } = false;
    
    /// <summary>
    /// When used to signal the tool to use artifactory for certificate downloads.
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter UseOssIntegration { get; set; } = false;
    
    /// <summary>
    /// Artifactory URL.
    /// </summary>
    [Parameter(Mandatory = false)]
    public string Url { get; set; } = string.Empty;
    
    /// <summary>
    /// Client ID used for authentication with OSS certificate service.
    /// </summary>
    [Parameter(Mandatory = false)]
    public string ClientId { get; set; } = string.Empty;
    
    /// <summary>
    /// Client secret used for authentication with OSS certificate service.
    /// </summary>
    [Parameter(Mandatory = false)]
    public string ClientSecret { get; set; } = string.Empty;

    /// <summary>
    /// Process and executes the cmdlet behavior.
    /// Passes the values to the commons to process the HPPlatformCertificate Validation of certificate chain
    /// and displays them.
    /// </summary>
    protected override void BeginProcessing()
    {

        // Exceptions from path handling, logging setup or validation are all left to the shared
        // handler, which receives this cmdlet as its context.
        PowerShellUtility.ExecuteWithGlobalHandling(() =>
        {
            // The process working directory does not follow the PowerShell location, so it is
            // aligned first; relative certificate paths and the local platform certificate option
            // would otherwise resolve against the wrong folder.
            Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());

            //Initialize the functionalities required by the Cmdlet implementation
            SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
            // The logger is configured before this first log call, so verbose output appears only
            // when the caller passed the Verbose switch.
            Log.Verbose("Starting Invoke-HPCertificateChainValidation Command Execution");

            using var mgr = new ValidationManagerService();
            // Switches are passed as IsPresent booleans, and unbound string parameters stay empty
            // rather than null, so the inputs object never holds null strings. Unlike the platform
            // data and integrity cmdlets, this result is written without a null check.
            var certificateChainValidationResult = mgr.ValidateCertificateChain(new CertificateChainValidationInputs
            {
                Source = PlatformCertificate,
                Ica = Ica,
                UseLocal = UseLocalPlatformCertificate.IsPresent,
                UseOnlineCertificateChain = UseOnlineCertificateChain.IsPresent,
                ValidateRevocation = ValidateRevocation.IsPresent,
                UseOssIntegration = UseOssIntegration.IsPresent,
                OssUrl = Url,
                OssClientId = ClientId,
                OssClientSecret = ClientSecret
            });
            
            // Whatever the manager returns is written as is, so a failed validation reaches the
            // shell as a result object unless an exception was raised.
            WriteObject(certificateChainValidationResult);

            Log.Verbose("Invoke-HPCertificateChainValidation Processing completed successfully");
        }, this);
    }
}
