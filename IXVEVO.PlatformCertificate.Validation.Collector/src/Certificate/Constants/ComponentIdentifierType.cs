/*
 * Kinds of hardware component identifiers, numbered from Baseboard at 0.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;

public enum ComponentIdentifierType
{
    Baseboard,
    Bios,
    Chassis,
    Cpu,
    Storage,
    Gfx,
    Nic,
    Ram
}
