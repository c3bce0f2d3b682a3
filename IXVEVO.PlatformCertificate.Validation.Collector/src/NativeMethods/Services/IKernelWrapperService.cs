/*
 * Wraps the kernel calls used to close handles, read and write firmware environment variables, and
 * fill memory, so callers can substitute them.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.NativeMethods.Services;

public interface IKernelWrapperService
{
    bool CloseHandle(nint hObject);

    bool GetFirmwareEnvironmentVariableA(string lpName, string lpGuid, nint pBuffer, uint nSize);

    bool SetFirmwareEnvironmentVariableA(string lpName, string lpGuid, nint pBuffer, uint nSize);

    void FillMemory(nint destination, uint length, byte fill);
}
