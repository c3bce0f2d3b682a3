/*
 * Builds the platform configuration attribute from a device description and encodes it as DER.
 * FromDeviceComponent turns model components into ComponentIdentifier entries: WWAN entries are
 * deduplicated and left without a serial or addresses, virtual components are dropped, and the
 * rest carry their MAC addresses or else their serial. Model properties become Properties entries.
 * AddRamInformationFromSmbios and ApplyWwanIdentity then edit the same list in place, so they must
 * run before ToAsn1Object for their changes to be encoded.
 */
using System.Linq;
using IXVEVO.PlatformCertificate.Certificate.Creator.Extensions;
using IXVEVO.PlatformCertificate.Certificate.Creator.Utility;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios;
using IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.Smbios.Constants;
using Org.BouncyCastle.Asn1;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.TCG.Attribute.PlatformConfiguration;

public class PlatformConfigurationAttribute : Asn1Encodable
{
    /// <summary>
    /// Mutable list filled by the static builders and edited in place by the instance methods; its
    /// order is the encoding order.
    /// </summary>
    internal System.Collections.Generic.List<ComponentIdentifier> ComponentIdentifiers { get; }
    /// <summary>
    /// FromDeviceComponent is the only caller of the constructor and passes null for both URI
    /// fields, so tags 1 and 3 are never written for its instances.
    /// </summary>
    private UriReference ComponentIdentifiersUri { get; }

    internal System.Collections.Generic.List<Properties> PlatformProperties { get; }
    private UriReference PlatformPropertiesUri { get; }

    /// <summary>
    /// The Platform part of the model is not read here.
    /// </summary>
    public static PlatformConfigurationAttribute FromDeviceComponent(Model.DeviceComponent.DeviceComponent deviceComponent)
    {
        var componentIdentifierList = BuildComponentIdentifiers(deviceComponent.Components);
            
        var propertiesList = BuildPlatformProperties(deviceComponent.Properties);

        return new PlatformConfigurationAttribute(componentIdentifierList, null, propertiesList, null);
    }

    /// <summary>
    /// Replaces memory entries rather than appending to them: after a successful parse, every entry
    /// whose class value equals the RAM class value is removed first, so repeated calls with the
    /// same data add no duplicates. A null array throws at the length check.
    /// </summary>
    public void AddRamInformationFromSmbios(byte[] smbiosData)
    {
        if (smbiosData.Length == 0)
        {
            return;
        }

        // Extract RAM info using the parser
        var ramComponentIdentifiers = SmbiosParser.ExtractRamInfo(smbiosData);

        // Returning before the removal keeps the existing memory entries when the data yields no
        // RAM information.
        if (ramComponentIdentifiers == null || ramComponentIdentifiers.Count <= 0)
        {
            return;
        }

        // Remove existing memory components to avoid duplicates
        ComponentIdentifiers.RemoveAll(c => c.ComponentClass.ComponentClassValue == SmbiosConstants.RamComponentClassValue);

        // Add new RAM identifiers
        foreach (ComponentIdentifier componentIdentifier in ramComponentIdentifiers)
        {
            ComponentIdentifiers.Add(componentIdentifier);
        }
    }

    /// <summary>
    /// A null or blank IMEI removes every cellular entry and returns true only if at least one was
    /// removed. Otherwise each cellular entry gets the trimmed IMEI as its serial, e.g. "  123 "
    /// becomes "123", and the method returns false even when entries changed.
    /// </summary>
    public bool ApplyWwanIdentity(string? imei)
    {
        if (string.IsNullOrWhiteSpace(imei))
        {
            return ComponentIdentifiers.RemoveAll(IsCellularComponent) > 0;
        }

        // An index loop is used because assigning into a List<T> during a foreach would invalidate
        // the enumerator.
        for (var i = 0; i < ComponentIdentifiers.Count; i++)
        {
            if (IsCellularComponent(ComponentIdentifiers[i]))
            {
                ComponentIdentifiers[i] = ComponentIdentifiers[i].WithComponentSerial(imei.Trim());
            }
        }

        return false;
    }

    // Converts the platformConfigurationAttribute instance to its DER-encoded ASN.1 structure
    public override Asn1Object ToAsn1Object()
    {
        // Each present field is tagged implicitly (the explicit flag is false), using 0 to 3 in
        // order. Empty lists and null URIs are left out rather than encoded as empty values, so no
        // components plus two properties encodes as a sequence holding only the [2] field.
        Asn1EncodableVector v = new Asn1EncodableVector();

        // PlatformConfigurationAttribute as optional Sequence Tagged component identifiers
        if (this.ComponentIdentifiers.Count > 0)
        {
            var componentIdentifierEncodableVector = new Asn1EncodableVector();
            foreach (var componentIdentifier in ComponentIdentifiers)
            {
                componentIdentifierEncodableVector.Add(componentIdentifier.ToAsn1Object());
            }
            v.Add(new DerTaggedObject(false, 0, new DerSequence(componentIdentifierEncodableVector)));            
        }

        // TCG Spec - Cpmponent Identifiers URL String
        if (this.ComponentIdentifiersUri != null)
        {
            v.Add(new DerTaggedObject(false, 1, this.ComponentIdentifiersUri));
        }

        // TCG Spec - Platform Properties
        if (this.PlatformProperties.Count > 0)
        {
            var platformPropertiesEncodableVector = new Asn1EncodableVector();
            foreach (var property in PlatformProperties)
            {
                platformPropertiesEncodableVector.Add(property);
            }
            v.Add(new DerTaggedObject(false, 2, new DerSequence(platformPropertiesEncodableVector)));
        }

        // Platform Properties URL String
        if (this.PlatformPropertiesUri != null)
        {
            v.Add(new DerTaggedObject(false, 3, this.PlatformPropertiesUri));
        }

        return new DerSequence(v);
    }
        
        
    private PlatformConfigurationAttribute(System.Collections.Generic.List<ComponentIdentifier> componentIdentifierList, UriReference? componentIdentifiersUri, System.Collections.Generic.List<Properties> platformProperties, UriReference? platformPropertiesUri)
    {
        ComponentIdentifiers = componentIdentifierList;
        ComponentIdentifiersUri = componentIdentifiersUri;
        PlatformProperties = platformProperties;
        PlatformPropertiesUri = platformPropertiesUri;
    }

    /// <summary>
    /// Exact, case-sensitive match against three fixed class values; a value that differs in case
    /// or padding is not treated as cellular.
    /// </summary>
    private static bool IsCellularComponent(ComponentIdentifier componentIdentifier)
    {
        var classValue = componentIdentifier.ComponentClass.ComponentClassValue;
        return classValue == "00090007" || classValue == "00090008" || classValue == "00090009";
    }

    /// <summary>
    /// WWAN components take their own path and never reach the virtual-component check; other
    /// components are kept in input order unless VirtualComponent excludes them. The WWAN keys that
    /// have a non-local MAC are collected over all components first, so the result does not depend
    /// on the order of duplicates.
    /// </summary>
    private static System.Collections.Generic.List<ComponentIdentifier> BuildComponentIdentifiers(System.Collections.Generic.List<Model.DeviceComponent.Component> components)
    {
        var componentIdentifierList = new System.Collections.Generic.List<ComponentIdentifier>();
        var emittedWwanComponentKeys = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        var wwanKeysWithNonLocalMac = GetWwanKeysWithNonLocalMac(components);

        foreach (var component in components)
        {
            if (WwanComponent.IsWwanComponent(component))
            {
                AddWwanComponentIdentifier(component, componentIdentifierList, emittedWwanComponentKeys, wwanKeysWithNonLocalMac);
                continue;
            }

            if (!VirtualComponent.ShouldExcludeComponent(component))
            {
                componentIdentifierList.Add(BuildComponentIdentifier(component));
            }
        }
        return componentIdentifierList;
    }

    private static System.Collections.Generic.HashSet<string> GetWwanKeysWithNonLocalMac(System.Collections.Generic.IEnumerable<Model.DeviceComponent.Component> components)
    {
        return new System.Collections.Generic.HashSet<string>(
            components
                .Where(component => WwanComponent.IsWwanComponent(component) && !VirtualComponent.IsLocallyAdministeredMac(component.Serial))
                .Select(GetWwanComponentKey),
            System.StringComparer.OrdinalIgnoreCase);
    }

    private static void AddWwanComponentIdentifier(Model.DeviceComponent.Component component, System.Collections.Generic.List<ComponentIdentifier> componentIdentifiers, System.Collections.Generic.HashSet<string> emittedWwanComponentKeys, System.Collections.Generic.HashSet<string> wwanKeysWithNonLocalMac)
    {
        var classValue = WwanComponent.ResolveComponentClassValue(component);
        var componentKey = GetWwanComponentKey(component, classValue);

        // Example: two WWAN entries share a key, the first with a locally administered MAC serial
        // and the second with a global one; the first is skipped here and the second is emitted
        // even though it comes later.
        if (VirtualComponent.IsLocallyAdministeredMac(component.Serial) && wwanKeysWithNonLocalMac.Contains(componentKey))
        {
            return;
        }

        // HashSet.Add returns false for a key already seen, so only the first remaining entry for
        // each key is emitted.
        if (!emittedWwanComponentKeys.Add(componentKey))
        {
            return;
        }

        // Anything bool.TryParse rejects, including null, counts as not field replaceable.
        var fieldReplaceable = bool.TryParse(component.FieldReplaceable, out var parsedFieldReplaceable) && parsedFieldReplaceable;

        // Unlike BuildComponentIdentifier, this uses the resolved class value and passes an empty
        // serial and an empty address list.
        componentIdentifiers.Add(new ComponentIdentifier(
            new ComponentClass(component.ComponentClass.ComponentClassRegistry, classValue),
            component.Manufacturer,
            string.Empty,
            component.Model,
            string.Empty,
            fieldReplaceable,
            component.Revision,
            null,
            new System.Collections.Generic.List<ComponentAddress>()));
    }
        
    /// <summary>
    /// Builds a regular entry: the class is copied, the field-replaceable text is parsed as in the
    /// WWAN path, and ResolveSerial picks the serial based on the addresses built here.
    /// </summary>
    private static ComponentIdentifier BuildComponentIdentifier(Model.DeviceComponent.Component component)
    {
        var fieldReplaceable = bool.TryParse(component.FieldReplaceable, out var parsedFieldReplaceable) && parsedFieldReplaceable;
        var addresses = BuildComponentAddresses(component.Addresses);
        var componentClass = new ComponentClass(component.ComponentClass.ComponentClassRegistry, component.ComponentClass.ComponentClassValue);
        var serial = ResolveSerial(component, addresses);

        return new ComponentIdentifier(
            componentClass,
            component.Manufacturer,
            string.Empty,
            component.Model,
            serial,
            fieldReplaceable,
            component.Revision,
            null,
            addresses);
    }

    private static string GetWwanComponentKey(Model.DeviceComponent.Component component)
    {
        return GetWwanComponentKey(component, WwanComponent.ResolveComponentClassValue(component));
    }

    /// <summary>
    /// The key joins class value, manufacturer and model with '|'; a null manufacturer concatenates
    /// as empty, so class "A" with no manufacturer and model "M" gives "A||M".
    /// </summary>
    private static string GetWwanComponentKey(Model.DeviceComponent.Component component, string componentClassValue)
    {
        return componentClassValue + "|" + component.Manufacturer + "|" + component.Model;
    }

    /// <summary>
    /// A null list yields an empty list; each Address adds at most one entry, and an Address with
    /// no MAC set adds none.
    /// </summary>
    private static System.Collections.Generic.List<ComponentAddress> BuildComponentAddresses(System.Collections.Generic.List<Model.DeviceComponent.Address>? addresses)
    {
        var componentAddresses = new System.Collections.Generic.List<ComponentAddress>();

        if (addresses == null)
        {
            return componentAddresses;
        }

        foreach (var address in addresses)
        {
            var (addressType, addressValue) = GetAddressTypeAndValue(address);

            if (!string.IsNullOrEmpty(addressValue))
            {
                componentAddresses.Add(new ComponentAddress(addressType.GetDescription(), addressValue));
            }
        }

        return componentAddresses;
    }

    /// <summary>
    /// Only the first non-empty MAC is taken, in the order Ethernet, WLAN, Bluetooth, so an Address
    /// holding both an Ethernet and a WLAN MAC yields just the Ethernet one.
    /// </summary>
    private static (ComponentAddress.Enumerated addressType, string addressValue) GetAddressTypeAndValue(Model.DeviceComponent.Address address)
    {
        if (!string.IsNullOrEmpty(address.EthernetMac))
        {
            return (ComponentAddress.Enumerated.TcgAddressEthernetmac, address.EthernetMac);
        }
        
        if (!string.IsNullOrEmpty(address.WlanMac))
        {
            return (ComponentAddress.Enumerated.TcgAddressWlanmac, address.WlanMac);
        }
        
        if (!string.IsNullOrEmpty(address.BluetoothMac))
        {
            return (ComponentAddress.Enumerated.TcgAddressBluetoothmac, address.BluetoothMac);
        }

        // The caller's emptiness check discards this default type and empty value.
        return (default(ComponentAddress.Enumerated), string.Empty);
    }

    private static System.Collections.Generic.List<Properties> BuildPlatformProperties(System.Collections.Generic.List<Model.DeviceComponent.Property> properties)
    {
        var platformProperties = new System.Collections.Generic.List<Properties>();
        foreach (var property in properties)
        {
            platformProperties.Add(new Properties(property.Name, property.Value));
        }
        return platformProperties;
    }
        
    /// <summary>
    /// A component with serial "S1" and one Ethernet MAC gets an empty serial and keeps the
    /// address; with no usable MAC it keeps "S1".
    /// </summary>
    private static string ResolveSerial(Model.DeviceComponent.Component component, System.Collections.Generic.List<ComponentAddress> componentAddresses)
    {
        return componentAddresses.Any() ? string.Empty : component.Serial;
    }
}
