/*
 * Cmdlet that asks the validation manager service for EPSC bootlog evidence and writes the result
 * to the pipeline. It builds its input from the InFile, OutFile and Nonce parameters. All work
 * runs inside PowerShellUtility.ExecuteWithGlobalHandling, so any exception, including the one
 * raised for a null result, is reported as a PowerShell error record and is not rethrown.
 */
using System;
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
    [Cmdlet(VerbsCommon.Get, "HPEpscBootlogEvidence")]
    public class GetHpEpscBootlogEvidence : PSCmdlet
    {
        /// <summary>
        /// Path to the EPSC bootlog evidence data file.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string InFile { get; set; } = string.Empty;

        /// <summary>
        /// Path to the EpSC bootlog evidence data file.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string OutFile { get; set; } = string.Empty;
        
        /// <summary>
        /// Challenge data to be used in the EPSC communication.
        /// </summary>
        [Parameter(Mandatory = false)]
        public byte[] Nonce { get; set; } = Array.Empty<byte>();
        
        /// <summary>
        /// The work runs in BeginProcessing, so it executes once per invocation, before any
        /// pipeline input.
        /// </summary>
        protected override void BeginProcessing()
        {
            PowerShellUtility.ExecuteWithGlobalHandling(() =>
            {
                // The .NET process directory is separate from PowerShell's current location, so
                // this sync lets relative InFile and OutFile paths resolve against the user's
                // current location.
                Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());
                // Verbose logging is enabled when -Verbose is among the bound parameters.
                SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
                Log.Verbose("Starting Get-HPEpscBootlogEvidence Command Execution");
                
                // A parameter that is not passed stays at its default: an empty string for the
                // paths and an empty array for Nonce. ValidateNotNullOrEmpty checks only values
                // that are actually bound.
                var epscBootlogEvidence = new ValidationManagerService().GetEpscBootlogEvidence(new EpscBootlogEvidenceDataInputs()
                {
                    InFile = InFile,
                    OutFile = OutFile,
                    Nonce = Nonce,
                });

                // A null result becomes an exception carrying the catalog's unknown-error code,
                // which WriteError in the wrapper then turns into an error record.
                if (epscBootlogEvidence == null)
                {
                    throw new EpscBootlogEvidenceException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError),"Failed to Load EpSC Bootlog Evidence data").ToString());
                }

                // One object is emitted, and only when the service returned a value.
                WriteObject(epscBootlogEvidence);

                Log.Verbose("Get-HPEpscBootlogEvidence processing completed successfully");
            }, this);
        }
    }
}
