/*
 * Turns collected hardware data (a Win32Data snapshot of WMI classes and raw SMBIOS tables) into
 * ComponentIdentifier records, each with a fixed component class value, manufacturer, model,
 * serial, revision, field-replaceable flag and addresses. Each component kind has its own private
 * builder, and every builder reads only the Win32Data passed in. Callers reach the builders either
 * one kind at a time through a dictionary of delegates, or all at once through
 * CreateAllComponentIdentifiers. Single-instance kinds yield one identifier or null, and
 * multi-instance kinds yield a collection that may be empty. Blank text fields go through
 * GetDefaultValueIfEmpty, so absent values become fixed placeholders or empty strings rather than
 * nulls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.ObjectIdentifier;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Utilities;
using IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.SMBIOS.Utilities;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services
{
    public class ComponentIdentifierService : IComponentIdentifierService
    {
        /// <summary>
        /// Interface type codes compared in GetNicComponentClassValue; an adapter reporting either
        /// of them is classed ahead of any name check.
        /// </summary>
        private const uint WwanPpInterfaceType = 243;
        private const uint WwanPp2InterfaceType = 244;
        /// <summary>
        /// Maps each component kind to its builder. The value type is the untyped Delegate so that
        /// builders returning one ComponentIdentifier and builders returning
        /// ICollection&lt;ComponentIdentifier&gt; can share one dictionary.
        /// </summary>
        private readonly IDictionary<ComponentIdentifierType, Delegate> _componentMethod;

        public ComponentIdentifierService()
        {
            _componentMethod = new Dictionary<ComponentIdentifierType, Delegate>
            {
                {ComponentIdentifierType.Baseboard, new Func<Win32Data, ComponentIdentifier>(CreateBaseboardComponentIdentifier)},
                {ComponentIdentifierType.Bios, new Func<Win32Data, ComponentIdentifier>(CreateBiosComponentIdentifier)},
                {ComponentIdentifierType.Chassis, new Func<Win32Data, ComponentIdentifier>(CreateChassisComponentIdentifier)},
                {ComponentIdentifierType.Cpu, new Func<Win32Data, ComponentIdentifier>(CreateCpuComponentIdentifier)},
                {ComponentIdentifierType.Gfx, new Func<Win32Data, ICollection<ComponentIdentifier>>(CreateGfxComponentIdentifiers)},
                {ComponentIdentifierType.Nic, new Func<Win32Data, ICollection<ComponentIdentifier>>(CreateNicComponentIdentifiers)},
                {ComponentIdentifierType.Ram, new Func<Win32Data, ICollection<ComponentIdentifier>>(CreateRamComponentIdentifiers)},
                {ComponentIdentifierType.Storage, new Func<Win32Data, ICollection<ComponentIdentifier>>(CreateStorageComponentIdentifiers)}
            };
        }

        /// <summary>
        /// T must match the registered builder's return type: ComponentIdentifier for Baseboard,
        /// Bios, Chassis and Cpu, and ICollection&lt;ComponentIdentifier&gt; for Gfx, Nic, Ram and
        /// Storage. A mismatched T makes the cast throw InvalidCastException. A kind missing from
        /// the map throws KeyNotFoundException. Exceptions from a builder arrive wrapped in
        /// TargetInvocationException because of DynamicInvoke.
        /// </summary>
        public T CreateComponentIdentifier<T>(ComponentIdentifierType componentIdentifierType, Win32Data win32Data)
        {
            var value = _componentMethod[componentIdentifierType].DynamicInvoke(win32Data);
            // A null result (a single-instance builder finding no data) becomes default(T) instead
            // of failing the cast.
            return value != null ? (T)value : default;
        }

        /// <summary>
        /// Calls every builder directly rather than through the delegate map, so the scalar
        /// properties may be null while the collections are never null.
        /// </summary>
        public AllComponentIdentifiers CreateAllComponentIdentifiers(Win32Data win32Data)
        {
            return new AllComponentIdentifiers
            {
                BaseboardComponentIdentifier = CreateBaseboardComponentIdentifier(win32Data),
                BiosComponentIdentifier = CreateBiosComponentIdentifier(win32Data),
                ChassisComponentIdentifier = CreateChassisComponentIdentifier(win32Data),
                CpuComponentIdentifier = CreateCpuComponentIdentifier(win32Data),
                GfxComponentIdentifiers = CreateGfxComponentIdentifiers(win32Data),
                NicComponentIdentifiers = CreateNicComponentIdentifiers(win32Data),
                RamComponentIdentifiers = CreateRamComponentIdentifiers(win32Data),
                StorageComponentIdentifiers = CreateStorageComponentIdentifiers(win32Data)
            };
        }

        private static ComponentIdentifier CreateBaseboardComponentIdentifier(Win32Data win32Data)
        {
            // Returns null when the baseboard data equals its Empty value. Only here is
            // FieldReplaceable taken from the data (Replaceable) instead of being fixed.
            if (!win32Data.Win32BaseBoard.Equals(Win32BaseBoard.Empty))
                return new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00030003"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, win32Data.Win32BaseBoard.Manufacturer ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, win32Data.Win32BaseBoard.Product ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, win32Data.Win32BaseBoard.SerialNumber ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, win32Data.Win32BaseBoard.Version ?? string.Empty),
                    win32Data.Win32BaseBoard.Replaceable,
                    Array.Empty<ComponentAddress>());

            return null;
        }

        private static ComponentIdentifier CreateBiosComponentIdentifier(Win32Data win32Data)
        {
            // BIOS has no model or serial source. Model therefore becomes "Not Specified", the
            // serial becomes an empty string, and the revision comes from the SMBIOS BIOS version.
            if (!win32Data.Win32Bios.Equals(Win32Bios.Empty))
                return new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00130003"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, win32Data.Win32Bios.Manufacturer ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, win32Data.Win32Bios.SmBiosBiosVersion ?? string.Empty),
                    false,
                    Array.Empty<ComponentAddress>());

            return null;
        }

        private static ComponentIdentifier CreateChassisComponentIdentifier(Win32Data win32Data)
        {
            // A null ChassisTypes array returns null before the Empty comparison is made.
            if (win32Data.Win32SystemEnclosure.ChassisTypes == null)
                return null;

            // Only the first reported chassis type is used. An empty array falls back to Unknown,
            // which GetDefaultChassisModelValue turns into "Not Specified".
            var chassisType = win32Data.Win32SystemEnclosure.ChassisTypes.Length != 0 ? win32Data.Win32SystemEnclosure.ChassisTypes[0] : (ushort)ChassisTypes.Unknown;

            if (!win32Data.Win32SystemEnclosure.Equals(Win32SystemEnclosure.Empty))
                return new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00020001"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, win32Data.Win32SystemEnclosure.Manufacturer ?? string.Empty),
                    GetDefaultChassisModelValue(chassisType),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, win32Data.Win32SystemEnclosure.SerialNumber ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, string.Empty),
                    false,
                    Array.Empty<ComponentAddress>());

            return null;
        }

        /// <summary>
        /// Takes its values from the raw SMBIOS bytes rather than a WMI processor class, so it
        /// needs the raw tables to be present.
        /// </summary>
        private static ComponentIdentifier CreateCpuComponentIdentifier(Win32Data win32Data)
        {
            if (win32Data.MicrosoftSmBiosRawTables.Equals(MicrosoftSmBiosRawTables.Empty))
                return null;

            // CreateSmBiosTable parses the raw SMBIOS blob into tables, and Find selects the table
            // whose Type is ProcessorInformation.
            var smBiosProcessorInformationTable = SmBiosUtility
                .CreateSmBiosTable(win32Data.MicrosoftSmBiosRawTables.SmBiosData)
                .Find(table => table.Type == SmBiosType.ProcessorInformation);

            // The count and length checks keep Strings[4] and Data[25] in range. A table that is
            // too short yields null rather than an identifier with missing values.
            if (smBiosProcessorInformationTable != null && smBiosProcessorInformationTable.Strings.Count >= 5 && smBiosProcessorInformationTable.Data.Length >= 26)
                return new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00010002"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, smBiosProcessorInformationTable.Strings[1].Trim()),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, smBiosProcessorInformationTable.Data[6].ToString(CultureInfo.CurrentCulture)),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, smBiosProcessorInformationTable.Strings[4].Trim()),
                    smBiosProcessorInformationTable.Strings[2].Trim(),
                    !(smBiosProcessorInformationTable.Data[25] == 6),
                    Array.Empty<ComponentAddress>());

            return null;
        }

        private static ICollection<ComponentIdentifier> CreateGfxComponentIdentifiers(Win32Data win32Data)
        {
            var componentIdentifierList = new Collection<ComponentIdentifier>();
            foreach (var win32VideoController in win32Data.Win32VideoControllers)
            {
                // Manufacturer, model and revision are parsed out of the PnP device ID. Each WMI
                // entry yields at most one identifier, and the serial is always blank and defaults
                // to an empty string.
                var conversionData = PnpDeviceIdConverter.Convert(win32VideoController.PnpDeviceId ?? string.Empty);
                var gfxComponentIdentifier = new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00050002"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, conversionData.Manufacturer),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, conversionData.Model),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, conversionData.Revision),
                    true,
                    Array.Empty<ComponentAddress>());

                // The filter runs after construction because IsXenSourceComponent inspects the
                // already-trimmed and defaulted manufacturer and class value.
                if (IsXenSourceComponent(gfxComponentIdentifier))
                    Log.Verbose("Excluding GFX XenSource component. Manufacturer: {Manufacturer} | Model: {Model}", gfxComponentIdentifier.ComponentManufacturer, gfxComponentIdentifier.ComponentModel);
                else
                    componentIdentifierList.Add(gfxComponentIdentifier);
            }

            return componentIdentifierList;
        }

        private static ICollection<ComponentIdentifier> CreateStorageComponentIdentifiers(Win32Data win32Data)
        {
            var componentIdentifierList = new Collection<ComponentIdentifier>();
            // Disks whose BusType is 7 are skipped, and every other disk yields one identifier.
            foreach (var microsoftStoragePhysicalMedia in win32Data.MicrosoftDisks.Where(x => x.BusType != 7))
                componentIdentifierList.Add(new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00070002"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, microsoftStoragePhysicalMedia.Manufacturer ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, microsoftStoragePhysicalMedia.Model ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, microsoftStoragePhysicalMedia.SerialNumber ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, string.Empty),
                    true,
                    Array.Empty<ComponentAddress>()));

            return componentIdentifierList;
        }

        private static ICollection<ComponentIdentifier> CreateNicComponentIdentifiers(Win32Data win32Data)
        {
            var componentIdentifierList = new Collection<ComponentIdentifier>();

            foreach (var microsoftNetworkAdapter in win32Data.MicrosoftNetworkAdapters)
            {
                var conversionData = PnpDeviceIdConverter.Convert(microsoftNetworkAdapter.PnpDeviceId ?? string.Empty);
                // The class value is chosen first because it drives both the cellular check and
                // the address type below.
                var nicComponentClassValue = GetNicComponentClassValue(microsoftNetworkAdapter.Name ?? string.Empty, microsoftNetworkAdapter.InterfaceType);
                var isCellularAdapter = ComponentClassUtility.IsCellularAdapter(nicComponentClassValue);

                // A cellular adapter's serial is the machine-wide MbnDeviceId, so every cellular
                // adapter in one snapshot gets the same serial. Other adapters use the permanent
                // address with colons removed, for example "00:1A:2B" becomes "001A2B". A blank
                // address gives an empty serial.
                var serialNumber = isCellularAdapter
                    ? win32Data.MbnDeviceId.Trim()
                    : GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, microsoftNetworkAdapter.PermanentAddress ?? string.Empty).Replace(":", "");

                // Cellular adapters carry no address. Any other adapter gets exactly one, typed by
                // its class value and holding the same colon-stripped permanent address; a blank
                // address gives an empty address value.
                var componentAddresses = isCellularAdapter
                    ? Array.Empty<ComponentAddress>()
                    : new[]
                    {
                        new ComponentAddress(AddressType.CreateInstanceByComponentClassValue(nicComponentClassValue), GetDefaultValueIfEmpty(DefaultComponentPropertyType.Address, microsoftNetworkAdapter.PermanentAddress ?? string.Empty).Replace(":", ""))
                    };

                componentIdentifierList.Add(new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), nicComponentClassValue),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, conversionData.Manufacturer),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, conversionData.Model),
                    serialNumber,
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, conversionData.Revision),
                    true,
                    componentAddresses));
            }

            return componentIdentifierList;
        }

        /// <summary>
        /// Emits one identifier per physical memory entry, with the part number as model and an
        /// empty revision.
        /// </summary>
        private static ICollection<ComponentIdentifier> CreateRamComponentIdentifiers(Win32Data win32Data)
        {
            var componentIdentifierList = new Collection<ComponentIdentifier>();
            foreach (var win32PhysicalMemory in win32Data.Win32PhysicalMemories)
                componentIdentifierList.Add(new ComponentIdentifier(
                    new ComponentClass(new ComponentClassRegistry(ComponentClassRegistry.Enumerated.IEEE_1275), "00060001"),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Manufacturer, win32PhysicalMemory.Manufacturer ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Model, win32PhysicalMemory.PartNumber ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Serial, win32PhysicalMemory.SerialNumber ?? string.Empty),
                    GetDefaultValueIfEmpty(DefaultComponentPropertyType.Revision, string.Empty),
                    true,
                    Array.Empty<ComponentAddress>()));

            return componentIdentifierList;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. The interface type beats the name,
        /// and "Ethernet" beats "Wi-Fi", which beats "Bluetooth". For example, "Intel Wi-Fi 6" with
        /// interface type 71 returns "00090003", and a blank name with a non-matching type returns
        /// "00090000".
        /// </summary>
        private static string GetNicComponentClassValue(string name, uint? interfaceType = default)
        {
            // The constant pattern compares the nullable value to 243 or 244. A null interface
            // type skips to the name checks.
            if (interfaceType.HasValue && interfaceType is WwanPpInterfaceType or WwanPp2InterfaceType)
                return "00090009";

            if (string.IsNullOrWhiteSpace(name))
                return "00090000";

            // Matching is a case-insensitive substring test, so "USB ethernet adapter" also
            // matches.
            if (name.Contains("Ethernet", StringComparison.OrdinalIgnoreCase))
                return "00090002";

            if (name.Contains("Wi-Fi", StringComparison.OrdinalIgnoreCase))
                return "00090003";

            return name.Contains("Bluetooth", StringComparison.OrdinalIgnoreCase)
                ? "00090004"
                : "00090000";
        }

        /// <summary>
        /// Any known chassis type is written as its decimal number, for example 3 becomes "3". Only
        /// Unknown maps to "Not Specified".
        /// </summary>
        private static string GetDefaultChassisModelValue(ushort chassisType)
        {
            return chassisType == (ushort)ChassisTypes.Unknown
                ? "Not Specified"
                : chassisType.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Null, empty or whitespace input is replaced by a placeholder chosen by property type.
        /// Manufacturer and Model become "Not Specified", FieldReplaceable becomes "False", and
        /// Serial, Revision, Address and any other type become an empty string. Non-blank input is
        /// trimmed, for example " ABC " becomes "ABC".
        /// </summary>
        private static string GetDefaultValueIfEmpty(DefaultComponentPropertyType defaultComponentPropertyType, string value = "")
        {
            if (string.IsNullOrWhiteSpace(value))
                return defaultComponentPropertyType switch
                {
                    DefaultComponentPropertyType.Manufacturer => "Not Specified",
                    DefaultComponentPropertyType.Model => "Not Specified",
                    DefaultComponentPropertyType.FieldReplaceable => false.ToString(),
                    _ => string.Empty
                };

            return value.Trim();
        }

        /// <summary>
        /// Matches on both the graphics class value and the manufacturer string "5853". A component
        /// with any other class or manufacturer is kept in the GFX list.
        /// </summary>
        private static bool IsXenSourceComponent(ComponentIdentifier componentIdentifier)
        {
            return componentIdentifier.ComponentClass.ComponentClassValue.Equals("00050002") && componentIdentifier.ComponentManufacturer.Equals("5853");
        }
    }
}
