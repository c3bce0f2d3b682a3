/*
 * Holds the Win32 token-access and privilege constants and the TOKEN_PRIVILEGES, LUID and
 * LUID_AND_ATTRIBUTES layouts that are marshalled to native token calls. TokenPrivileges holds a
 * count followed by LuidAndAttributes entries. Each entry pairs a privilege's LUID with its
 * attribute flags, and the caller sets both before passing the struct by reference.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace IXVEVO.PlatformCertificate.Validation.Collector.UEFI.Models
{
    /// <summary>
    /// These are the structs used in the native method calls in KernelWrapper for dealing with
    /// UEFI Firmware Variables.
    /// </summary>
    [SuppressMessage("Security", "CA5392:DefaultDllImportSearchPathsAttribute",
        Justification = "Used for system DLLs.")]
    [SuppressMessage("Major Code Smell", "S1104:Fields should not have public accessibility",
        Justification = "This is a structure used directly by native methods. Accessors not needed and may negatively affect performance.")]
    public class UefiEnvironmentVariables
    {
        /// <summary>
        /// WinBase.h //
        /// </summary>
        public const uint TokenQuery = 0x00000008;

        /// <summary>
        /// These are combined with TokenQuery by bitwise OR to request both rights when a process
        /// token is opened; the flags use separate bits, so 0x08 | 0x20 = 0x28.
        /// </summary>
        public const uint TokenAdjustPrivileges = 0x00000020;

        /// <summary>
        /// This attribute flag, stored in a LuidAndAttributes entry, asks for that privilege to be
        /// turned on.
        /// </summary>
        public const uint SePrivilegeEnabled = 0x00000002;

        public const string SeSystemEnvironmentName = "SeSystemEnvironmentPrivilege";

        public struct TokenPrivileges
        {
            private uint privilegeCount;

            /// <summary>
            /// SizeConst = 1 lays out exactly one entry inline after the count, which matches a
            /// PrivilegeCount of 1.
            /// </summary>
            [MarshalAs(
                UnmanagedType.ByValArray,
                SizeConst = 1)]

            private UefiEnvironmentVariables.LuidAndAttributes[]
                privileges;

            public uint PrivilegeCount
            {
                readonly get => this.privilegeCount;
                set => this.privilegeCount = value;
            }

            public UefiEnvironmentVariables.LuidAndAttributes[] Privileges
            {
                readonly get => this.privileges;
                set => this.privileges = value;
            }
        }

        /// <summary>
        /// The two 32-bit halves of a locally unique identifier; the privilege-name lookup fills
        /// them in.
        /// </summary>
        public struct Luid
        {
            public uint LowPart;

            public int HighPart;
        }

        public struct LuidAndAttributes
        {
            public UefiEnvironmentVariables.Luid Luid;

            public uint Attributes;
        }
    }
}
