/*
 * Turns a TPM manufacturer ID into a vendor name through a fixed lookup table; an ID that is not
 * listed gives an empty string instead of null or an exception.
 */
using System.Collections.Generic;

namespace IXVEVO.PlatformCertificate.Validation.Collector.TPM.Utilities
{
    // source https://trustedcomputinggroup.org/resource/vendor-id-registry/
    public static class TpmVendorIdMapper
    {
        /// <summary>
        /// Keys are the 32-bit manufacturer values as reported by the TPM; the table is only read
        /// after its static initialization.
        /// </summary>
        private static readonly Dictionary<uint, string> _tpmVendors = new Dictionary<uint, string>()
        {
            {0x414D4400,"AMD"},
            {0x414E5400,"Ant Group"},
            {0x41544D4C,"Atmel"},
            {0x4252434D,"Broadcom"},
            {0x4353434F,"Cisco"},
            {0x464C5953,"Flyslice Technologies"},
            {0x524F4343,"Fushou Rockchip"},
            {0x474F4F47,"Google"},
            {0x48504900,"HPI"},
            {0x48504500,"HPE"},
            {0x48495349,"Huawei"},
            {0x49424D00,"IBM"},
            {0x49465800,"Infineon"},
            {0x494E5443,"Intel"},
            {0x4C454E00,"Lenovo"},
            {0x4D534654,"Microsoft"},
            {0x4E534D20,"National Semiconductor"},
            {0x4E545A00,"NationZ"},
            {0x4E544300,"Nuvoton"},
            {0x51434F4D,"QC"},
            {0x534D534E,"Samsung"},
            {0x534E5300,"Sinosun"},
            {0x534D5343,"SMSC"},
            {0x53544D20,"STMicro"},
            {0x54584E00,"Texas Instruments"},
            {0x57454300,"Winbond"},
        };

        /// <summary>
        /// TryGetValue leaves manufacturerName null on a miss, and the null-coalescing operator
        /// turns that into string.Empty.
        /// </summary>
        public static string GetTpmVendor(uint manufacturerId)
        {
            _tpmVendors.TryGetValue(manufacturerId, out string manufacturerName);
            return manufacturerName ?? string.Empty;
        }
    }
}
