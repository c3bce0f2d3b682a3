using System.Runtime.InteropServices;

namespace IXVEVO.PlatformCertificate.Validation.Collector.NativeMethods.Services;

/// <summary>
/// Calls kernel32 for handles, UEFI firmware variables and memory fills.
/// </summary>
public class KernelWrapperService : IKernelWrapperService
{
    public bool CloseHandle(nint hObject) => NativeCloseHandle(hObject);

    public bool GetFirmwareEnvironmentVariableA(string lpName, string lpGuid, nint pBuffer, uint nSize) =>
        NativeGetFirmwareEnvironmentVariableA(lpName, lpGuid, pBuffer, nSize) != 0;

    public bool SetFirmwareEnvironmentVariableA(string lpName, string lpGuid, nint pBuffer, uint nSize) =>
        NativeSetFirmwareEnvironmentVariableA(lpName, lpGuid, pBuffer, nSize);

    public void FillMemory(nint destination, uint length, byte fill) => NativeFillMemory(destination, length, fill);

    [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
    private static extern bool NativeCloseHandle(nint hObject);

    /// <summary>Returns the number of bytes stored, 0 on failure.</summary>
    [DllImport("kernel32.dll", EntryPoint = "GetFirmwareEnvironmentVariableA", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern uint NativeGetFirmwareEnvironmentVariableA(string lpName, string lpGuid, nint pBuffer, uint nSize);

    [DllImport("kernel32.dll", EntryPoint = "SetFirmwareEnvironmentVariableA", CharSet = CharSet.Ansi, SetLastError = true)]
    private static extern bool NativeSetFirmwareEnvironmentVariableA(string lpName, string lpGuid, nint pBuffer, uint nSize);

    /// <summary>FillMemory is a macro over kernel32's RtlFillMemory export.</summary>
    [DllImport("kernel32.dll", EntryPoint = "RtlFillMemory")]
    private static extern void NativeFillMemory(nint destination, nuint length, byte fill);
}
