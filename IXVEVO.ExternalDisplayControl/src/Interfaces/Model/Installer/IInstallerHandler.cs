namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.Installer
{
    /// <summary>
    /// Runs downloaded installers (InstallerHandler).
    /// </summary>
    public interface IInstallerHandler
    {
    }
}
