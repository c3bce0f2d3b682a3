/*
 * Cmdlet that loads EPSC certificate chain data through the validation manager service, using an
 * input file and an output location, and writes the result to the pipeline. Like the bootlog
 * command, it runs inside the shared error wrapper, so failures, including a null result, surface
 * as error records.
 */
using System.IO;
using System.Management.Automation;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;
using IXVEVO.PlatformCertificate.Validation.Parser.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.TPM.Services;
using IXVEVO.PlatformCertificate.Validation.Epsc.Services;
using IXVEVO.PlatformCertificate.Validation.Validator.Models.Views;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;

namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Commands
{
    /// <summary>
    /// The cmdlet takes no pipeline input, so everything happens in BeginProcessing.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "HPEpscCerts")]
    public class GetHpEpscCerts : PSCmdlet
    {
        /// <summary>
        /// Path to the EPSC certificate data file.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string InFile { get; set; } = string.Empty;

        /// <summary>
        /// Path to the output folder for saved EpSC certificates.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string OutFile { get; set; } = string.Empty;
        
        /// <summary>
        /// The wrapper first records this cmdlet for error reporting and then runs the lambda.
        /// </summary>
        protected override void BeginProcessing()
        {
            PowerShellUtility.ExecuteWithGlobalHandling(() =>
            {
                // The process directory is aligned with PowerShell's location so that relative
                // InFile and OutFile paths resolve where the user expects.
                Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());
                SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
                Log.Verbose("Starting Get-HPEpscCerts Command Execution");
                
                // When InFile or OutFile is not given, the empty-string defaults are passed to the
                // service as they are.
                var epscCerts = new ValidationManagerService().GetEpscCertificates(new EpscCertsDataInputs()
                {
                    InFile = InFile,
                    OutFile = OutFile,
                });

                // A null result is turned into an EpscCertificatesException, which the wrapper
                // maps to the InvalidData category.
                if (epscCerts == null)
                {
                    throw new EpscCertificatesException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError),"Failed to Load EpSC Certificate Chain data").ToString());
                }

                // The result is emitted as a single object.
                WriteObject(epscCerts);

                Log.Verbose("Get-HPEpscCerts processing completed successfully");
            }, this);
        }
    }
}
