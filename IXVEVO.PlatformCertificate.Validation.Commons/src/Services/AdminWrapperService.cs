using System.Security.Principal;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Services
{
    public class AdminWrapperService : IAdminWrapperService
    {
        /// <summary>
        /// Checks membership of the current Windows identity in the built-in Administrators role.
        /// </summary>
        public bool IsAdmin()
        {
            // Off Windows the same question is whether this process runs as root.
            if (!OperatingSystem.IsWindows())
                return Environment.IsPrivilegedProcess;
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }
    }
}
