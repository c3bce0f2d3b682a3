/*
 * Holds two sets of init-only pass/fail flags, one for posture checks and one for digest
 * comparisons. Both types are internal and sealed, so they carry results only inside the assembly
 * and cannot change once built.
 */
namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models
{
    /// <summary>
    /// Container for security posture evaluation test results.
    /// </summary>
    internal sealed class SecurityEvaluationResult
    {
        /// <summary>
        /// Every flag defaults to false, so a test left out of the object initializer reads as
        /// failed.
        /// </summary>
        public bool GeneralTest { get; init; }
        public bool AuthConfigTest { get; init; }
        public bool DebugInterfaceTest { get; init; }
        public bool DeviceIdentityAssetsTest { get; init; }
        public bool RomTest { get; init; }
        public bool SoftRomPolicyTest { get; init; }
        public bool SoftRomDigestTest { get; init; }
        public bool TestInterfacesTest { get; init; }
        public bool LifecycleFuseTest { get; init; }
        public bool RsaK1Test { get; init; }
        public bool RsaK2Test { get; init; }
        public bool HssK1Test { get; init; }
        public bool HssK2Test { get; init; }
        public bool QuantumSafe { get; init; }
        public bool TestSignedFirmware { get; init; }
        public bool DeveloperMode { get; init; }
    }

    /// <summary>
    /// Container for digest validation results.
    /// </summary>
    internal sealed class DigestValidationResult
    {
        /// <summary>
        /// Flags left unset here also read as failed.
        /// </summary>
        public bool RomDigestPassed { get; init; }
        public bool SoftRomDigestPassed { get; init; }
        public bool RsaKey1DigestPassed { get; init; }
        public bool RsaKey2DigestPassed { get; init; }
        public bool HssKey1DigestPassed { get; init; }
        public bool HssKey2DigestPassed { get; init; }
    }
}
