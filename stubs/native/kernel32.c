/*
 * Stand-in for the kernel32.dll exports that IXVEVO.PlatformCertificate.Validation.Collector declares
 * (KernelWrapperService): CloseHandle, the UEFI firmware variables and RtlFillMemory.
 * Built with gcc into a shared object named kernel32.dll beside the module (see Native.targets).
 * The firmware variables are files in the folder that IXVEVO_UEFI_STATE names, one a variable,
 * named <name>-<vendor GUID without braces>.bin. As on Windows, reading or writing them needs the
 * system environment privilege, which this machine's administrator (root) holds; a write of
 * size 0 deletes the variable. The last error is set through errno, which .NET reads after a
 * SetLastError call here. BOOL is 4 bytes; strings are char * (CharSet.Ansi).
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
typedef int32_t BOOL;
#define ERROR_INVALID_FUNCTION 1
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ENVVAR_NOT_FOUND 203
#define ERROR_PRIVILEGE_NOT_HELD 1314

EXPORT BOOL CloseHandle(void *handle)
{
    if (handle == NULL) { errno = ERROR_INVALID_HANDLE; return 0; }
    errno = 0;
    return 1;
}

/* The variable's file; 0 with errno set when the variable can't be named or reached. */
static int variable_path(const char *name, const char *guid, char *path, size_t size)
{
    const char *dir = getenv("IXVEVO_UEFI_STATE");
    /* Windows answers ERROR_INVALID_FUNCTION on a machine without UEFI variables. */
    if (dir == NULL || *dir == '\0') { errno = ERROR_INVALID_FUNCTION; return 0; }
    if (name == NULL || *name == '\0' || guid == NULL || strchr(name, '/') != NULL) { errno = ERROR_INVALID_PARAMETER; return 0; }
    if (geteuid() != 0) { errno = ERROR_PRIVILEGE_NOT_HELD; return 0; }
    size_t guid_length = strlen(guid);
    if (guid_length >= 2 && guid[0] == '{' && guid[guid_length - 1] == '}') { guid++; guid_length -= 2; }
    if (snprintf(path, size, "%s/%s-%.*s.bin", dir, name, (int)guid_length, guid) >= (int)size) { errno = ERROR_INVALID_PARAMETER; return 0; }
    return 1;
}

/* Returns the number of bytes stored, 0 on failure. */
EXPORT uint32_t GetFirmwareEnvironmentVariableA(const char *name, const char *guid, void *buffer, uint32_t size)
{
    char path[4096];
    if (!variable_path(name, guid, path, sizeof path)) return 0;
    FILE *file = fopen(path, "rb");
    if (file == NULL) { errno = ERROR_ENVVAR_NOT_FOUND; return 0; }
    fseek(file, 0, SEEK_END);
    long length = ftell(file);
    fseek(file, 0, SEEK_SET);
    if (length < 0 || (unsigned long)length > size) { fclose(file); errno = ERROR_INSUFFICIENT_BUFFER; return 0; }
    size_t read = fread(buffer, 1, (size_t)length, file);
    fclose(file);
    if (read != (size_t)length) { errno = ERROR_INVALID_FUNCTION; return 0; }
    errno = 0;
    return (uint32_t)length;
}

EXPORT BOOL SetFirmwareEnvironmentVariableA(const char *name, const char *guid, const void *buffer, uint32_t size)
{
    char path[4096];
    if (!variable_path(name, guid, path, sizeof path)) return 0;
    if (size == 0)
    {
        if (remove(path) != 0) { errno = ERROR_ENVVAR_NOT_FOUND; return 0; }
        errno = 0;
        return 1;
    }
    FILE *file = fopen(path, "wb");
    if (file == NULL) { errno = ERROR_INVALID_FUNCTION; return 0; }
    size_t written = fwrite(buffer, 1, size, file);
    if (fclose(file) != 0 || written != size) { errno = ERROR_INVALID_FUNCTION; return 0; }
    errno = 0;
    return 1;
}

EXPORT void RtlFillMemory(void *destination, size_t length, uint8_t fill)
{
    memset(destination, fill, length);
}
