/*
 * Stand-in for the advapi32.dll exports that IXVEVO.PlatformCertificate.Validation.Collector declares
 * (ServerCoreApiService): OpenProcessToken, LookupPrivilegeValueA and AdjustTokenPrivileges.
 * Built with gcc into a shared object named advapi32.dll beside the module (see Native.targets).
 * The process has one token. Its privileges are the ones an administrator holds on Windows when
 * this machine says the process is privileged (root), else none; AdjustTokenPrivileges enables
 * held ones (kernel32's stand-in asks the same of this machine) and, as on Windows, succeeds with ERROR_NOT_ALL_ASSIGNED for ones not held.
 * The last error is set through errno, which .NET reads after a SetLastError call here.
 */
#include <errno.h>
#include <stdint.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
typedef int32_t BOOL;
#define ERROR_INVALID_HANDLE 6
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_ALL_ASSIGNED 1300
#define ERROR_NO_SUCH_PRIVILEGE 1313
#define TOKEN_ADJUST_PRIVILEGES 0x20
#define SE_PRIVILEGE_ENABLED 0x2

#pragma pack(push, 4)
typedef struct { uint32_t low_part; int32_t high_part; } luid_t;
typedef struct { luid_t luid; uint32_t attributes; } luid_and_attributes_t;
typedef struct { uint32_t privilege_count; luid_and_attributes_t privileges[1]; } token_privileges_t;
#pragma pack(pop)

/* Windows' well-known privilege values (the LUIDs of the SE_*_NAME privileges). */
static const struct { const char *name; uint32_t luid; } privileges[] = {
    { "SeShutdownPrivilege", 19 },
    { "SeDebugPrivilege", 20 },
    { "SeSystemEnvironmentPrivilege", 22 },
};
#define PRIVILEGE_COUNT (sizeof privileges / sizeof privileges[0])

static struct { uint32_t access; } process_token;

EXPORT BOOL OpenProcessToken(void *process, uint32_t desired_access, void **token)
{
    if (process == NULL || token == NULL) { errno = ERROR_INVALID_HANDLE; return 0; }
    process_token.access |= desired_access;
    *token = &process_token;
    errno = 0;
    return 1;
}

EXPORT BOOL LookupPrivilegeValueA(const char *system_name, const char *name, luid_t *luid)
{
    if (name == NULL || luid == NULL) { errno = ERROR_INVALID_PARAMETER; return 0; }
    for (size_t i = 0; i < PRIVILEGE_COUNT; i++)
    {
        if (strcasecmp(privileges[i].name, name) == 0)
        {
            luid->low_part = privileges[i].luid;
            luid->high_part = 0;
            errno = 0;
            return 1;
        }
    }
    errno = ERROR_NO_SUCH_PRIVILEGE;
    return 0;
}

EXPORT BOOL AdjustTokenPrivileges(void *token, BOOL disable_all, const token_privileges_t *new_state,
                                  uint32_t buffer_length, void *previous_state, uint32_t *return_length)
{
    if (token != &process_token) { errno = ERROR_INVALID_HANDLE; return 0; }
    if (!(process_token.access & TOKEN_ADJUST_PRIVILEGES)) { errno = ERROR_ACCESS_DENIED; return 0; }
    if (disable_all) { errno = 0; return 1; }
    if (new_state == NULL) { errno = ERROR_INVALID_PARAMETER; return 0; }
    int all_assigned = 1;
    for (uint32_t i = 0; i < new_state->privilege_count; i++)
    {
        const luid_and_attributes_t *entry = &new_state->privileges[i];
        int known = 0;
        for (size_t j = 0; j < PRIVILEGE_COUNT; j++)
            known |= entry->luid.high_part == 0 && entry->luid.low_part == privileges[j].luid;
        if (!known) { errno = ERROR_NO_SUCH_PRIVILEGE; return 0; }
        if ((entry->attributes & SE_PRIVILEGE_ENABLED) && geteuid() != 0)
            all_assigned = 0;
    }
    errno = all_assigned ? 0 : ERROR_NOT_ALL_ASSIGNED;
    return 1;
}
