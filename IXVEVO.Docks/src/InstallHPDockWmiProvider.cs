/*
 * A PowerShell cmdlet that forwards its Force switch and the current file-system path to
 * Core.InstallDockWMIProvider. It writes no output object itself. Get-HPDock makes the same call
 * with force false when its AutoInstallWmiProvider switch is given.
 */
using System.Management.Automation;
using System.Security;
using System.Security.AccessControl;

namespace IXVEVO.Docks
{
    [Cmdlet(VerbsLifecycle.Install, "HPDockWmiProvider", HelpUri = "https://docs.example/client-management/doc/install-hpdockwmiprovider")]
    public class InstallHPDockWmiProvider : PSCmdlet
    {
        /// <summary>
        /// Assigned in the constructor; default! only quiets the nullable warning.
        /// </summary>
        internal DockCore Core = default!;

        // Parameters
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "If specified, the command installs WMI provider regardless if WMI provider is already installed and if so, regardless of the current version.")]
        public SwitchParameter Force { get; set; }

        public InstallHPDockWmiProvider()
        {
            Core = new DockCore(this);
        }

        protected override void ProcessRecord()
        {
            // Call the core method to check for and install the latest IXVEVO Dock WMI Provider package.
            Core.InstallDockWMIProvider(Force.IsPresent, SessionState.Path.CurrentFileSystemLocation.Path);
        }
    }
}
