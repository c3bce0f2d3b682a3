/*
 * Models the fuse-policy section of a report as eight fixed items. Each item is created with a
 * display name, a required state of "Set" and TestPassed set to false, so it counts as failed
 * until code marks it passed.
 */
namespace IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports
{
    /// <summary>
    /// Report model for firmware security posture.
    /// </summary>
    public class EpscFirmwareSecurityPosture
    {
        /// <summary>
        /// Name and RequiredState here are report text; swapping in a new SecurityPolicyItem
        /// discards them unless they are set again.
        /// </summary>
        public SecurityPolicyItem QuantumSafe { get; set; } = new()
        {
            Name = "Quantum Safe (HSS) Signature enforcement Enable Fuse",
            RequiredState = "Set"
        };

        public SecurityPolicyItem TestSignedFirmware { get; set; } = new()
        {
            Name = "Test-signed firmware Disable Fuse",
            RequiredState = "Set"
        };

        public SecurityPolicyItem DeveloperMode { get; set; } = new()
        {
            Name = "Developer Mode Disable Fuse",
            RequiredState = "Set"
        };

        public SecurityPolicyItem DebugInterfaces { get; set; } = new()
        {
            Name = "Debug Interfaces Disable Fuse",
            RequiredState = "Set"
        };

        public SecurityPolicyItem DeviceIdentityAssets { get; set; } = new()
        {
            Name = "Device Identity Assets Fuses",
            RequiredState = "Set"
        };

        public SecurityPolicyItem SoftRomLocked { get; set; } = new()
        {
            Name = "Soft ROM Locked Fuses",
            RequiredState = "Set"
        };

        public SecurityPolicyItem ManufacturingTestInterfaces { get; set; } = new()
        {
            Name = "Manufacturing Test Interfaces Disable Fuse",
            RequiredState = "Set"
        };

        public SecurityPolicyItem LifecycleProductionMode { get; set; } = new()
        {
            Name = "Lifecycle Production Mode Fuse",
            RequiredState = "Set"
        };
    }

    /// <summary>
    /// Security policy item.
    /// </summary>
    public class SecurityPolicyItem
    {
        public string Name { get; set; } = string.Empty;
        public string RequiredState { get; set; } = string.Empty;
        /// <summary>
        /// Defaults to false, so a posture item that is never evaluated shows as failed in the
        /// report rather than passed.
        /// </summary>
        public bool TestPassed { get; set; } = false;
    }
}
