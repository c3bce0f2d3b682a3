/*
 * A PowerShell cmdlet that lists connected docks. It stops with an error unless Core reports
 * administrator rights. If the switch is given, it first installs the dock WMI provider and then
 * queries through it. Otherwise it runs the basic query. Each dock object is written to the
 * pipeline separately, and the DockCore built in the constructor handles every check, install and
 * query.
 */
using System.Collections.Generic;
using System.Management.Automation;
using System.Security;
using System.Security.AccessControl;

namespace IXVEVO.Docks
{
    [Cmdlet(VerbsCommon.Get, "HPDock", HelpUri = "https://docs.example/client-management/doc/get-hpdock")]
    [OutputType(typeof(PSObject))]
    public class GetHPDock : PSCmdlet
    {
        /// <summary>
        /// The constructor always assigns this, so default! only quiets the nullable warning until
        /// then.
        /// </summary>
        internal DockCore Core = default!;

        // Parameters
        [Parameter(Position = 0, Mandatory = false, HelpMessage = "If specified, run Install-HPDockWmiProvider first to ensure WMI Provider is installed.")]
        public SwitchParameter AutoInstallWmiProvider { get; set; }

        public GetHPDock()
        {
            Core = new DockCore(this);
        }

        protected override void ProcessRecord()
        {
            if (!Core.IsAdministrator())
            {
                // Thrown before any install or query, so a caller without elevation gets a
                // terminating error and no output.
                throw new PrivilegeNotHeldException("elevated administrator");
            }

            if (AutoInstallWmiProvider.IsPresent)
            {
                // The install passes force as false, so it does not forcibly reinstall, and it
                // runs before the query below that relies on it.
                Core.InstallDockWMIProvider(false, SessionState.Path.CurrentFileSystemLocation.Path);
            }

            // A null result writes nothing and logs no verbose message, while an empty list logs
            // one.
            List<PSObject>? dockObjects = AutoInstallWmiProvider.IsPresent ? Core.GetHPDock(true) : Core.GetHPDockBasic();

            if (dockObjects != null)
            {
                if (dockObjects.Count == 0)
                {
                    WriteVerbose("No IXVEVO Dock connected.");
                    // Return nothing if no dock is connected
                    return;
                }

                foreach (var dockObject in dockObjects)
                {
                    WriteObject(dockObject);
                }
            }
        }
    }
}
