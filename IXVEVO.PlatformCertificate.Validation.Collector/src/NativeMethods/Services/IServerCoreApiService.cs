/*
 * Wraps the calls that enable a privilege on a process token. The steps are: open the token, look
 * up the privilege LUID by name, then adjust the token. Each step consumes the previous step's
 * output.
 */
using IXVEVO.PlatformCertificate.Validation.Collector.UEFI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.NativeMethods.Services;

public interface IServerCoreApiService
{
    bool OpenProcessToken(nint processHandle, uint desiredAccess, out nint tokenHandle);

    bool LookupPrivilegeValue(string? lpSystemName, string lpName, out UefiEnvironmentVariables.Luid lpLuid);

    bool AdjustTokenPrivileges(nint tokenHandle,
        bool disableAllPrivileges,
        ref UefiEnvironmentVariables.TokenPrivileges newState,
        uint bufferLength, nint previousState, nint returnLength);
}
