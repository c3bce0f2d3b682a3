using System.IO;
using System.Management.Automation;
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
    /// Reads platform certificate data from a file, the local directories or the online service,
    /// depending on the switches; it runs once in BeginProcessing.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "HPPlatformCertificateData")]
    [OutputType(typeof(PlatformCertificateDataView))]
    public class GetHpPlatformCertificateData : PSCmdlet
    {
        /// <summary>
        /// Path to the input XML file containing Platform Certificate data.
        /// </summary>
        [Parameter(Mandatory = false)]
        [ValidateNotNullOrEmpty]
        public string PlatformCertificate { get; set; } = string.Empty;

        /// <summary>
        /// Use -UseLocalPlatformCertificate switch flag to indicate whether to read local platform certificate data from DIRECTORY_1 & DIRECTORY_2 & DIRECTORY_3 & DIRECTORY_4
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter UseLocalPlatformCertificate { get; set; }
        
        /// <summary>
        /// Use the -UseOssIntegration switch flag with valid clientid, client secret and url to read platform certificate from the OSS. The platform certificate will be saved to the local path Directory_1 : "C:\ProgramData\hp\platformcertificate\OSS"
        /// </summary>
        [Parameter(Mandatory = false)]
        public SwitchParameter UseOssIntegration { get; set; } = false;
        
        /// <summary>
        /// Url to fetch platform certificate
        /// </summary>
        [Parameter(Mandatory = false)]
        public string Url { get; set; } = string.Empty;
            
        /// <summary>
        /// Client Id for Authentication
        /// </summary>
        [Parameter(Mandatory = false)]
        public string ClientId { get; set; } = string.Empty;
            
        /// <summary>
        /// Client Secret for Authentication
        /// </summary>
        [Parameter(Mandatory = false)]
        public string ClientSecret { get; set; } = string.Empty;

        protected override void BeginProcessing()
        {
            PowerShellUtility.ExecuteWithGlobalHandling(() =>
            {
                // Needed so that a relative PlatformCertificate path resolves against the
                // PowerShell location.
                Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());
                SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
                Log.Verbose("Starting Get-HPPlatformCertificateData Command Execution");

                // The service is disposable, and the using declaration releases it when the lambda
                // ends, including when an exception is thrown.
                using var service = new ValidationManagerService();

                // All inputs are passed through unchanged; choosing between file, local and online
                // sources is left to the service.
                var result = service.GetPlatformCertificateData(new PlatformCertificateDataInputs()
                {
                    PlatformCertificatePath = this.PlatformCertificate,
                    UseLocal = UseLocalPlatformCertificate.IsPresent,
                    UseOssIntegration = UseOssIntegration.IsPresent,
                    OssUrl = Url,
                    OssClientId = ClientId,
                    OssClientSecret = ClientSecret
                });

                // Thrown as a parser error so that it shows with category ParserError and the
                // unexpected-error code.
                if (result == null)
                {
                    throw new CertificateParserException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.UnknownError),"Failed to Load platform Certificate data").ToString());
                }

                WriteObject(result);

                Log.Verbose("Get-HPPlatformCertificateData processing completed successfully");
            }, this);
        }
    }
}
