/*
 * Turns collected Win32 data into the platform section of a platform certificate. LoadFromDevice
 * fetches the data through the WMI service and passes it to CreatePlatformData. CreatePlatformData
 * maps computer-system fields to the platform attributes and delegates component identifiers to
 * the component identifier service. It also adds two fixed properties, taken from the HP BIOS
 * settings and the system product.
 */
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Attribute;
using IXVEVO.PlatformCertificate.TCG.Commons.Models.Sequence;
using IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;

namespace IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services;

public class PlatformCertificateDataService : IPlatformCertificateDataService
{
    private readonly IComponentIdentifierService _componentIdentifierService;
    private readonly IWmiService<Win32Data> _win32DataService;

    public PlatformCertificateDataService(
        IComponentIdentifierService? componentIdentifierService = null,
        IWmiService<Win32Data>? win32DataService = null)
    {
        // A null argument selects the built-in implementation, so the parameterless constructor
        // works without any wiring.
        _componentIdentifierService = componentIdentifierService ?? new ComponentIdentifierService();
        _win32DataService = win32DataService ?? new Win32DataService();
    }

    public PlatformCertificateSystemData CreatePlatformData(Win32Data win32Data)
    {
        var win32ComputerSystem = win32Data.Win32ComputerSystem;
        var win32ComputerSystemProduct = win32Data.Win32ComputerSystemProduct;

        // A missing manufacturer or model becomes "Not Specified". Version also falls back to "Not
        // Specified" when it is empty or whitespace. A missing serial becomes an empty string
        // instead. Both the computer system and the product record are read here without null
        // checks.
        return new PlatformCertificateSystemData(
            new PlatformManufacturerStrAttribute(win32ComputerSystem.Manufacturer ?? "Not Specified"),
            new PlatformModelAttribute(win32ComputerSystem.Model ?? "Not Specified"),
            new PlatformVersionAttribute(
                string.IsNullOrWhiteSpace(win32ComputerSystemProduct.Version)
                    ? "Not Specified" : win32ComputerSystemProduct.Version),
            new PlatformSerialAttribute(win32ComputerSystemProduct.IdentifyingNumber ?? string.Empty),
            _componentIdentifierService.CreateAllComponentIdentifiers(win32Data),
            CreatePlatformProperties(win32Data.HpBiosSettings, win32Data.Win32ComputerSystemProduct));
    }

    public PlatformCertificateSystemData LoadFromDevice()
    {
        var win32Data = _win32DataService.GetData();
        return CreatePlatformData(win32Data);
    }

    private static ICollection<Properties> CreatePlatformProperties(
        ICollection<HpBiosSetting> hpBiosSettings,
        Win32ComputerSystemProduct win32ComputerSystemProduct)
    {
        // Always yields exactly two entries, Feature Byte first and UUID second. Each entry is
        // present even when its source is missing; its value is then an empty string.
        return new List<Properties>(2)
        {
            CreateFeatureByteProperties(hpBiosSettings),
            CreateUuidProperties(win32ComputerSystemProduct)
        };
    }

    private static Properties CreateFeatureByteProperties(ICollection<HpBiosSetting> hpBiosSettings)
    {
        // Takes the first setting whose name contains "Feature Byte", ignoring case under the
        // current culture, so "System Feature Byte" also matches. Settings with null or empty
        // names are skipped. When nothing matches, the property value is an empty string.
        var featureByte = hpBiosSettings.ToList()
            .Find(x => !string.IsNullOrEmpty(x.Name) && 
                x.Name!.Contains("Feature Byte", StringComparison.CurrentCultureIgnoreCase));

        return new Properties("Feature Byte", featureByte?.Value ?? string.Empty);
    }

    private static Properties CreateUuidProperties(Win32ComputerSystemProduct win32ComputerSystemProduct)
    {
        return new Properties("UUID", win32ComputerSystemProduct.Uuid ?? string.Empty);
    }
}
