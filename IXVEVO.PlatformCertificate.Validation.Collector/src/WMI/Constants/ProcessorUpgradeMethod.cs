/*
 * Processor upgrade method codes starting at 0x01. A raw 0 or any value above 0x12 casts to an
 * unnamed value instead of failing.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;

public enum ProcessorUpgradeMethod : ushort
{
    Other = 0x01,
    Unknown = 0x02,
    DaughterBoard = 0x03,
    ZifSocker = 0x04,
    ReplacementOrPiggyBack = 0x05,
    None = 0x06,
    LifSocker = 0x07,
    Slot1 = 0x08,
    Slot2 = 0x09,
    ThreeSeventyPinSocket = 0x0A,
    SlotA = 0x0B,
    SlotM = 0x0C,
    Socket423 = 0x0D,
    SocketA = 0x0E,
    Socket478 = 0x0F,
    Socket754 = 0x10,
    Socket940 = 0x11,
    Socket939 = 0x12
}
