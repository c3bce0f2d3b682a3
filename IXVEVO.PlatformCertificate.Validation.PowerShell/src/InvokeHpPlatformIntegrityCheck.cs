using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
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
/// Cmdlet that performs the validation of the HPPlatformCertificate for powershell.
/// </summary>
[Cmdlet(VerbsLifecycle.Invoke, HpPlatformIntegrityCheckParameters.CommandName)]
[OutputType(typeof(PlatformCertificateValidationResult))]
public class InvokeHpPlatformIntegrityCheck : PSCmdlet
{
    /// <summary>
    /// Parameter for HPPlatformCertificate file URL or Absolute location of it.
    /// </summary>
    [Parameter(Mandatory = false)]
    [ValidateNotNullOrEmpty]
    public string PlatformCertificate { get; set; } = string.Empty;

    /// <summary>
    /// Parameter to not install HPPlatformCertificate into the HPPlataofrmCertificateStore.
    /// </summary>
    [Parameter(Mandatory = false)]
    [ValidateNotNullOrEmpty]
    public SwitchParameter NoInstallPlatformCertificate { get; set; } = false;

    /// <summary>
    /// When used to signal the tool to use IXVEVO Platform Certificate from working directory or to ignore URL/path from json file.
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter UseLocalPlatformCertificate { get; set; } = false;
    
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
    /// Process and additionals setup to initiate the cmdlet behavior.
    /// Passes the values to the commons to process the validation of HPPlatformCertificate and displays them.
    /// </summary>
    protected override void BeginProcessing()
    {
        // Errors from every step, including the null-coalescing throw below, go through the shared
        // handler with this cmdlet as context.
        PowerShellUtility.ExecuteWithGlobalHandling(() =>
        {
            // The directory is changed before the manager runs, so UseLocalPlatformCertificate and
            // relative paths resolve from the user's current PowerShell location.
            Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());
            //Initialize the functionalities required by the Cmdlet implementation
            SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
            // Logging is configured once per invocation, and verbose output is controlled by the
            // bound Verbose parameter.
            Log.Verbose("Starting Invoke-HPPlatformIntegrityCheck Command execution");

            using var mgr = new ValidationManagerService();
            // Only the presence of NoInstallPlatformCertificate is used, so installing the
            // certificate is the default unless the switch is given. A null result becomes a
            // CertificateParserException with the UnknownError code.
            var platformCertificateResult = mgr.ValidatePlatformCertificate(new PlatformCertificateValidationInputs
            {
                Source = PlatformCertificate,
                NoInstall = NoInstallPlatformCertificate.IsPresent,
                UseLocal = UseLocalPlatformCertificate.IsPresent,
                UseOssIntegration = UseOssIntegration.IsPresent,
                OssUrl = Url,
                OssClientId = ClientId,
                OssClientSecret = ClientSecret
            }) ?? throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError), "Failed to validate Platform Certificate: Unknown Error has occured").ToString());

            // The result is written only after a non-null value is guaranteed by the throw above.
            WriteObject(platformCertificateResult);

            Log.Verbose("Invoke-HPPlatformIntegrityCheck processing completed successfully");
        }, this);
    }
}
