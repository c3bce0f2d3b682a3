/*
 * Chassis kinds with explicit codes starting at 0x01 for Other.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;

public enum ChassisTypes : ushort
{
    Other = 0X01,
    Unknown = 0X02,
    Desktop = 0X03,
    LowProfileDesktop = 0X04,
    PizzaBox = 0X05,
    MiniTower = 0X06,
    Tower = 0X07,
    Portable = 0X08,
    Laptop = 0X09,
    Notebook = 0X0A,
    HandHeld = 0X0B,
    DockingStation = 0X0C,
    AllInOne = 0X0D,
    SubNoteBook = 0X0E,
    SpaceSaving = 0X0F,
    LunchBox = 0X10,
    MainSystemChassis = 0X11,
    ExpansionChassis = 0X12,
    SubChassis = 0X13,
    BusExpansionChassis = 0X14,
    PeripheralChassis = 0X15,
    StorageChassis = 0X16,
    RackMountChassis = 0X17,
    SealedCasePC = 0X18,
    /// <summary>
    /// No member covers 0x19 through 0x1D, so casting one of those raw values gives an unnamed enum
    /// value instead of an error.
    /// </summary>
    Tablet = 0X1E,
    Convertible = 0X1F,
    Detachable = 0X20
}
