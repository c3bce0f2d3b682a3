using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Parameters;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;
using IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;
using System.IO;
using System.Management.Automation;

namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Commands;

/// <summary>
/// Cmdlet that performs the Validation of EPSC Certificate Chain and Boot logs for powershell.
/// </summary>
[Cmdlet(VerbsLifecycle.Invoke, HpEpscBootlogEvidenceValidationParameters.CommandName)]
public class InvokeHpEpscBootlogEvidenceValidation : PSCmdlet
{
    /// <summary>
    /// Parameter for HPEpscEvidence JSON object.
    /// </summary>
    [Parameter(Mandatory = false)]
    public EpscBootlogEvidenceView HPEpscEvidence { get; set; } = new();

    /// <summary>
    /// Parameter for HPEpscCertificates JSON object.
    /// </summary>
    [Parameter(Mandatory = false)]
    public EpscCertificatesView[] HPEpscCerts { get; set; } = [];

    /// <summary>
    /// Parameter for HPPlatformCertificate file URL or Absolute location of it.
    /// </summary>
    [Parameter(Mandatory = false)]
    public string PlatformCertificate { get; set; } = string.Empty;

    /// <summary>
    /// When used to signal the tool to use IXVEVO Platform Certificate from working directory or to ignore URL/path from json file.
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter UseLocalPlatformCertificate { get; set; } = false;

    /// <summary>
    /// Nonce.
    /// </summary>
    [Parameter(Mandatory = false)]
    public byte[] Nonce { get; set; } = [];

    /// <summary>
    /// Uuid.
    /// </summary>
    [Parameter(Mandatory = false)]
    public string Uuid { get; set; } = string.Empty;

    /// <summary>
    /// Parameter to use IXVEVO Epsc Certificate as part of EPSC Bootlog Evidence
    /// </summary>
    [Parameter(Mandatory = false)]
    public SwitchParameter NoHPEpscCerts { get; set; } = false;

    /// <summary>
    /// Process and executes the cmdlet behavior.
    /// Passes the values to the commons to process the validation and displays them.
    /// </summary>
    protected override void BeginProcessing()
    {
        // The shared handler owns error reporting, including the exception thrown below for a null
        // result.
        PowerShellUtility.ExecuteWithGlobalHandling(() =>
        {
            // The working directory is set to the current PowerShell location before any path is
            // used, so a relative PlatformCertificate path resolves where the user is.
            Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());

            //Initialize the functionalities required by the Cmdlet implementation
            SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
            Log.Verbose("Starting Invoke-HPEpscBootlogEvidenceValidation Command Execution");

            using var mgr = new ValidationManagerService();
            // Parameters not supplied keep their defaults: a new evidence view, empty certificate
            // and nonce arrays, and an empty Uuid, so the manager receives empty values and never
            // null.
            var epscValidationResult = mgr.ValidateEpscBootlogEvidence(new EpscBootlogEvidenceValidationDataInputs
            {
                EvidenceObject = HPEpscEvidence,
                CertsObject = HPEpscCerts,
                PlatformCertificatePath = PlatformCertificate,
                UseLocal = UseLocalPlatformCertificate.IsPresent,
                Nonce = Nonce,
                Uuid = Uuid,
                NoEpscCerts = NoHPEpscCerts.IsPresent
            });

            // A null result means validation produced no report, and is raised as an
            // EpscBootlogEvidenceValidationException with the UnknownError code.
            if (epscValidationResult is null)
            {
                throw new EpscBootlogEvidenceValidationException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError), "Failed to Validate EpSC Certificate Chain and Evidence data").ToString());
            }

            // The result is assigned to the report type before writing, so the shell receives it
            // as that report type.
            EpscBootloaderEvidenceReport epscResult = epscValidationResult;

            WriteObject(epscResult);

            Log.Verbose("Invoke-HPEpscBootlogEvidenceValidation processing completed successfully");
        }, this);
    }
}
