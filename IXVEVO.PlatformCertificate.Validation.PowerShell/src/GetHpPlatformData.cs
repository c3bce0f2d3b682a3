using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters;
using IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;
using System.Management;
using System.Management.Automation;


namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Commands;

/// <summary>
/// Cmdlet that gets the Platform Data for powershell.
/// </summary>
[Cmdlet(VerbsCommon.Get, HpPlatformDataParameters.CommandName)]
[OutputType(typeof(object))]
public class GetHpPlatformData : PSCmdlet
{
    /// <summary>
    /// Process and executes the cmdlet behavior.
    /// Retrieves the data from the HPPlatformCertificate (from a file) and reads the public certificates
    /// for sha384 certificate chain(from TPM).
    /// </summary>
    protected override void BeginProcessing()
    {

        // All work runs inside the shared handler with this cmdlet passed in, so any exception
        // thrown below, including the null check, is reported through one common path.
        PowerShellUtility.ExecuteWithGlobalHandling(() =>
        {
            //Initialize the functionalities required by the Cmdlet implementation
            SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
            Log.Verbose("Starting Get-HPPlatformData Command execution");

            // The manager is disposed when the lambda exits, whether the data was read or an
            // exception was thrown.
            using var mgr = new ValidationManagerService();
            var platformDataView = mgr.GetPlatformData();
            // A null result is turned into an UnknownError exception so the shell never receives
            // an empty object as if it were valid platform data.
            if (platformDataView is null)
            {
                throw new ManagementException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError), "Failed to get Platform Data: Unknown Error has occured").ToString());
            }

            WriteObject(platformDataView);
            Log.Verbose("Get-HPPlatformData processing completed successfully");
        }, this);
    }
}
