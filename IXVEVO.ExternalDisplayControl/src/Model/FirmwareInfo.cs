using System;

namespace IXVEVO.ExternalDisplayControl.Model
{
    public class FirmwareInfo
    {
        public FirmwareInfo()
        {
        }

        /// <summary>
        /// Hardware revision
        /// </summary>
        public string HWRevision { get; set; }

        /// <summary>
        /// Pakage Revision
        /// </summary>
        public string PackageRevision { get; set; }

        /// <summary>
        /// Scalar FW version
        /// </summary>
        public string ScalarFWVersion { get; set; }

        /// <summary>
        /// Model ID
        /// </summary>
        public long ModelId { get; set; }

        /// <summary>
        /// Last Firmware update datetime
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Scaler Manufacture
        /// </summary>
        public string ScalarManufacture { get; set; }
    }
}
