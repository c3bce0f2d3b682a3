using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using IXVEVO.PlatformCertificate.Validation.Collector.NativeMethods.Services;
using IXVEVO.PlatformCertificate.Validation.Collector.UEFI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.UEFI.Services
{
    /// <summary>
    /// The methods in this class are used to set the privileges needed to read/write UEFI variables.
    /// </summary>
    public class SetPrivilegesService
    {
        /// <summary>Gets the token handle.</summary>
        /// <value>The token handle.</value>
        private static IntPtr _tokenHandle = IntPtr.Zero;
        /// <summary>
        /// Both dependencies are optional so tests can substitute them. Null falls back to the real
        /// native wrappers.
        /// </summary>
        private readonly IKernelWrapperService _kernelWrapperService;
        private readonly IServerCoreApiService _serverCoreApiService;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetPrivilegesService"/> class.
        /// </summary>
        /// <param name="kernelWrapperService">The kernel wrapper service.</param>
        /// <param name="serverCoreApiService">The server core API service.</param>
        public SetPrivilegesService(IKernelWrapperService? kernelWrapperService = null, IServerCoreApiService? serverCoreApiService = null)
        {
            _kernelWrapperService = kernelWrapperService ?? new KernelWrapperService();
            _serverCoreApiService = serverCoreApiService ?? new ServerCoreApiService();
        }

        /// <summary>Enables the system environment privilege to allow reading firmware variables.</summary>
        ///
        /// <exception cref="T:System.ComponentModel.Win32Exception">Thrown when a Win32 error condition occurs.</exception>
        public void EnablePrivileges()
        {
            // TokenAdjustPrivileges is required by AdjustTokenPrivileges, and TokenQuery lets the
            // token's state be read. The handle goes into a static field, so it is shared by every
            // instance until DisablePrivileges closes it.
            if (!_serverCoreApiService.OpenProcessToken(
                    Process.GetCurrentProcess().Handle,
                    UefiEnvironmentVariables.TokenQuery |
                    UefiEnvironmentVariables.TokenAdjustPrivileges,
                    out _tokenHandle))
            {
                throw new System.ComponentModel.Win32Exception(
                    Marshal.GetLastWin32Error(),
                    "Failed to open process token handle");
            }

            // Create a privilege structure with the
            // SeSystemEnvironmentPrivilege privilege.
            var privileges = new UefiEnvironmentVariables.TokenPrivileges
                             {
                                 PrivilegeCount = 1,
                                 Privileges =
                                     new UefiEnvironmentVariables.LuidAndAttributes
                                     [1]
                             };

            // SePrivilegeEnabled turns the privilege on. Leaving Attributes at zero would pass the
            // LUID without enabling anything.
            privileges.Privileges[0].Attributes =
                UefiEnvironmentVariables.SePrivilegeEnabled;

            // Get the locally unique identifier of
            // the SeSystemEnvironmentPrivilege privilege.
            if (!_serverCoreApiService.LookupPrivilegeValue(
                    null,
                    UefiEnvironmentVariables.SeSystemEnvironmentName,
                    out privileges.Privileges[0].Luid))
            {
                throw new System.ComponentModel.Win32Exception(
                    Marshal.GetLastWin32Error(),
                    "Failed to lookup system environment privilege");
            }

            // Enable the SeSystemEnvironmentPrivilege privilege.
            if (!_serverCoreApiService.AdjustTokenPrivileges(
                    _tokenHandle,
                    false,
                    ref privileges,
                    0,
                    IntPtr.Zero,
                    IntPtr.Zero))
            {
                // The call can return true while some privileges were not assigned, and that case
                // is not checked here. Only a false return throws.
                throw new System.ComponentModel.Win32Exception(
                    Marshal.GetLastWin32Error(),
                    "Failed to adjust process token privileges");
            }
        }

        /// <summary>Closes the process token handle opened when the privilege was enabled.</summary>
        public void DisablePrivileges()
        {
            // Close the token handle.
            if (_tokenHandle != IntPtr.Zero)
            {
                // After closing, the field keeps its old value. A second call closes the same
                // handle again unless EnablePrivileges has run in between.
                _kernelWrapperService.CloseHandle(_tokenHandle);
            }
        }
    }
}
