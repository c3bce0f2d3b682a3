/*
 * Storage bus kinds numbered from Unknown at 0, so Sata is 11 and Nvme is 17.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;

public enum BusType : ushort
{
    Unknown,
    Scsi,
    Atapi,
    Ata,
    Ieee1394,
    Ssa,
    FibreChannel,
    Usb,
    Raid,
    IScsi,
    Sas,
    Sata,
    Sd,
    Mmc,
    Virtual,
    FileBackedVirtual,
    StorageSpaces,
    Nvme
}
