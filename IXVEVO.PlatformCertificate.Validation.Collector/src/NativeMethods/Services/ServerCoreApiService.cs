using System.Runtime.InteropServices;
using IXVEVO.PlatformCertificate.Validation.Collector.UEFI.Models;

namespace IXVEVO.PlatformCertificate.Validation.Collector.NativeMethods.Services;

/// <summary>
/// Calls advapi32 to open the process token and enable a privilege on it.
/// </summary>
public class ServerCoreApiService : IServerCoreApiService
{
    public bool OpenProcessToken(nint processHandle, uint desiredAccess, out nint tokenHandle) =>
        NativeOpenProcessToken(processHandle, desiredAccess, out tokenHandle);

    public bool LookupPrivilegeValue(string? lpSystemName, string lpName, out UefiEnvironmentVariables.Luid lpLuid) =>
        NativeLookupPrivilegeValue(lpSystemName, lpName, out lpLuid);

    public bool AdjustTokenPrivileges(nint tokenHandle, bool disableAllPrivileges,
        ref UefiEnvironmentVariables.TokenPrivileges newState, uint bufferLength, nint previousState, nint returnLength) =>
        NativeAdjustTokenPrivileges(tokenHandle, disableAllPrivileges, ref newState, bufferLength, previousState, returnLength);

    [DllImport("advapi32.dll", EntryPoint = "OpenProcessToken", SetLastError = true)]
    private static extern bool NativeOpenProcessToken(nint processHandle, uint desiredAccess, out nint tokenHandle);

    [DllImport("advapi32.dll", EntryPoint = "LookupPrivilegeValueA", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern bool NativeLookupPrivilegeValue(string? lpSystemName, string lpName,
        out UefiEnvironmentVariables.Luid lpLuid);

    [DllImport("advapi32.dll", EntryPoint = "AdjustTokenPrivileges", SetLastError = true)]
    private static extern bool NativeAdjustTokenPrivileges(nint tokenHandle, bool disableAllPrivileges,
        ref UefiEnvironmentVariables.TokenPrivileges newState, uint bufferLength, nint previousState, nint returnLength);
}
