/*
 * Vendor display names for TPM manufacturers, kept as string constants for matching and display.
 * Comparisons use the string values, not the member names, so a member name can differ from its
 * text. Adding a vendor means adding a constant with the exact text to match.
 */
namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Constants;

public static class TpmVendorId
{
    public const string Amd = "AMD";
    public const string AntGroup = "Ant Group";
    public const string Atmel = "Atmel";
    public const string Broadcom = "Broadcom";
    public const string Cisco = "Cisco";
    public const string FlysliceTechnologies = "Flyslice Technologies";
    public const string FushouRockchip = "Fushou Rockchip";
    public const string Google = "Google";
    public const string Hpi = "HPI";
    public const string Hpe = "HPE";
    public const string Huawei = "Huawei";
    public const string Ibm = "IBM";
    public const string Infineon = "Infineon";
    public const string Intel = "Intel";
    public const string Lenovo = "Lenovo";
    public const string Microsoft = "Microsoft";
    public const string NationalSemiconductor = "National Semiconductor";
    public const string Nationz = "NationZ";
    public const string NuvotonTechnology = "Nuvoton";
    /// <summary>
    /// The value is "QC", not "Qualcomm", so lookups must use that short form; Nuvoton and STMicro
    /// are shortened the same way.
    /// </summary>
    public const string Qualcomm = "QC";
    public const string Samsung = "Samsung";
    public const string Sinosun = "Sinosun";
    public const string Smsc = "SMSC";
    public const string StMicroelectronics = "STMicro";
    public const string TexasInstruments = "Texas Instruments";
    public const string Winbond = "Winbond";
}
