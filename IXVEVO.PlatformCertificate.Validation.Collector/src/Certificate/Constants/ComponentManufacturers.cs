namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;

/// <summary>
/// Known component manufacturer identifiers matched as strings.
/// </summary>
public static class ComponentManufacturers
{
    // The official Xen virtual machine has this PCI VenID of 5853 assigned to it by PCI SIG.
    public const string XenSourceManufacturerId = "5853";
}
