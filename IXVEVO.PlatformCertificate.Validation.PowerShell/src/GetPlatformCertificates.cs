using System.IO;
using System.Management.Automation;
using IXVEVO.PlatformCertificate.Validation.Commons.Configuration;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.DataInputs;
using IXVEVO.PlatformCertificate.Validation.Commons.Models.Views;
using IXVEVO.PlatformCertificate.Validation.PowerShell.Utilities;
using IXVEVO.PlatformCertificate.Validation.Validator.Services;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.PowerShell.Commands
{
    /// <summary>
    /// PowerShell cmdlet to retrieve multiple platform certificates.
    /// </summary>
    [Cmdlet(VerbsCommon.Get, "HPPlatformCertificates")]
    public class GetPlatformCertificates : PSCmdlet
    {
        /// <summary>
        /// Use the -UseOssIntegration switch flag with valid client id, client secret and url to read platform certificate from the OSS. The platform certificate will be saved to the local path Directory_1 : "C:\ProgramData\hp\platformcertificate\OSS"
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Use OSS Integration")]
        public SwitchParameter UseOssIntegration { get; set; }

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

        /// <summary>
        /// Purchase Order number for fetching the platform certificate.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Purchase Order")]
        [Alias("PO")]
        public string PurchaseOrder { get; set; }

        /// <summary>
        /// Serial Number of the device for fetching the platform certificate.
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Serial Number")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// product Number of the device for fetching the platform certificates
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Product Number")]
        public string ProductNumber { get; set; }

        /// <summary>
        /// Input list file path
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "List file path")]
        public string ListFile { get; set; }

        /// <summary>
        /// Output folder to save platform certificates
        /// </summary>
        [Parameter(Mandatory = false, HelpMessage = "Output folder path")]
        public string OutputFolder { get; set; }

        /// <summary>
        /// Bulk retrieval by purchase order, serial, product number or list file; runs once in
        /// BeginProcessing.
        /// </summary>
        protected override void BeginProcessing()
        {
            PowerShellUtility.ExecuteWithGlobalHandling(() =>
            {
                // Keeps a relative ListFile or OutputFolder path relative to the current
                // PowerShell location.
                Directory.SetCurrentDirectory(SessionState.Path.CurrentFileSystemLocation.ToString());
                SharedConfiguration.ConfigureLogger(PowerShellUtility.IsVerbose(MyInvocation.BoundParameters));
                Log.Verbose("Starting Get-HPPlatformCertificates Command execution");

                // Disposed at the end of the lambda even if the call throws.
                using var service = new ValidationManagerService();

                // The string parameters stay null when not supplied, unlike the OSS ones, which
                // default to empty; the service receives them as they are.
                var result = service.GetMultiplePlatformCertificates(new MultiplePlatformCertificateInputs
                {
                    UseOssIntegration = UseOssIntegration.IsPresent,
                    OssUrl = Url,
                    OssClientId = ClientId,
                    OssClientSecret = ClientSecret,
                    PurchaseOrder = PurchaseOrder,
                    SerialNumber = SerialNumber,
                    ProductNumber = ProductNumber,
                    ListFile = ListFile,
                    OutputFolder = OutputFolder
                });

                // Written without a null check, so a null result produces no error here.
                WriteObject(result);
                Log.Verbose("Get-HPPlatformCertificates processing completed successfully");
            }, this);
        }
    }
}
