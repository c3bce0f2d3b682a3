/*
 * Names SMBIOS structure types as unsigned values. Members without an explicit value count up from
 * BiosInformation at 0, so ProcessorInformation is 4 and TpmDevice is 43. Inserting or removing a
 * member shifts every later value and breaks matching against raw type numbers.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Constants;

public enum SmBiosType : uint
{
    BiosInformation,
    SystemInformation,
    BaseboardInformation,
    SystemEnclosure,
    ProcessorInformation,
    MemoryControllerInformation,
    MemoryModuleInformation,
    CacheInformation,
    PortConnectorInformation,
    SystemSlots,
    OnBoardDevicesInformation,
    OemStrings,
    SystemConfigurationOptions,
    BiosLanguageInformation,
    GroupAssociations,
    SystemEventLog,
    PhysicalMemoryArray,
    MemoryDevice,
    MemoryErrorInformation32Bit,
    MemoryArrayMappedAddress,
    MemoryDeviceMappedAddress,
    BuiltInPointingDevice,
    PortableBattery,
    SystemReset,
    HardwareSecurity,
    SystemPowerControls,
    VoltageProbe,
    CoolingDevice,
    TemperatureProbe,
    ElectricalCurrentProbe,
    OutOfBandRemoteAccess,
    BootIntegrityServices,
    SystemBootInformation,
    MemoryErrorInformation64Bit,
    ManagementDevice,
    ManagementDeviceComponent,
    ManagementDeviceThresholdData,
    MemoryChannel,
    IpmiDeviceInformation,
    SystemPowerSupply,
    AdditionalInformation,
    OnboardDevicesExtendedInformation,
    ManagementControllerHostInterface,
    TpmDevice,
    /// <summary>
    /// Explicit values are required here, because counting on from TpmDevice would give 44 and 45
    /// instead of 126 and 127.
    /// </summary>
    Inactive = 126,
    EndOfTable = 127
}
