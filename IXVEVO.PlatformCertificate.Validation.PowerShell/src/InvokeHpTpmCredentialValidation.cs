using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters;
using IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;
using System.IO;
using System.Management.Automation;

namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Commands;

/// <summary>
/// Cmdlet that performs the IXVEVO TPM Certificate Validation for powershell.
/// </summary>
[Cmdlet(VerbsLifecycle.Invoke, HpTpmCredentialValidationParameters.CommandName)]
public class InvokeHpTpmCredentialValidation : PSCmdlet
{
    /// <summary>
    /// Parameter for CabFile.
    /// </summary>
    [Parameter(Mandatory = false)]
    [ValidateNotNullOrEmpty]
    public string CabFile { get; set; } = string.Empty;

    /// <summary>
    /// Parameter for TpmCertificateChain.
    /// </summary>
    [Parameter(Mandatory = false)]
    [ValidateNotNullOrEmpty]
    public string[] TpmCertificateChain { get; set; } = [];

    /// <summary>
    /// Process and executes the cmdlet behavior.
    /// Passes the values to the commons to process the TPM certificate Validation and displays them.
    /// </summary>
    protected override void BeginProcessing()
    {

        // Exceptions from setup or TPM validation are reported by the shared handler for this
        // cmdlet.
        PowerShellUtility.ExecuteWithGlobalHandling(() =>
        {
            // The working directory is aligned with the PowerShell location so a relative CabFile
            // path resolves against the user's folder.
            Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());

            //Initialize the functionalities required by the Cmdlet implementation
            SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
            Log.Verbose("Starting Invoke-HPTPMCredentialValidation Command execution");

            using var mgr = new ValidationManagerService();
            // When the parameters are omitted, an empty CabFile string and an empty chain array
            // are passed, never null. The result is written without a null check.
            var certificateChainValidationResult = mgr.ValidateTpmCredentials(CabFile, TpmCertificateChain);

            WriteObject(certificateChainValidationResult);

            Log.Verbose("Invoke-HPTPMCredentialValidation processing completed successfully");
        }, this);
    }
}
