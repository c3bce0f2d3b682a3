/*
 * Shared constants: registry key paths and value names under the application's key, plus a light
 * opacity level, the default DPI and the number one hundred.
 */
using System.Diagnostics.CodeAnalysis;

namespace IXVEVO.DesktopPartition
{
    internal class Constants
    {
        internal const double LightOpacity = 0.3;

        /// <summary>
        ///     HKCU/HKLM
        /// </summary>
        public const string RegistryPartitionPosition = "PARTITIONPOSITION";

        public const string RegistryFirmwareUpdateHandleFalseValue = "False";

        /// <summary>
        /// Equals AppRegPath followed by the CustomPartitions subkey.
        /// </summary>
        public const string REG_CUSTOM_KEY_NAME = @"SOFTWARE\IXVEVO\ExternalDisplayControl\CustomPartitions";

        public const string RegistryPartitionValue = "PARTITIONVALUE";

        /// <summary>
        ///     HKCU/HKLM
        /// </summary>
        public const string RegistryCustomPartition = "CUSTOMPARTITION";

        /// <summary>
        /// Matches the last segment of REG_CUSTOM_KEY_NAME.
        /// </summary>
        public const string RegistryCustomPartitions = "CustomPartitions";

        /// <summary>
        ///  default DPI will be used when DPI scaling is off
        /// </summary>
        public const int DefaultDpi = 96;

        internal const string AppRegPath = "SOFTWARE\\IXVEVO\\ExternalDisplayControl";

        public const string PartitionShiftKey = "PartitionShiftKey";

        internal const int HUNDRED = 100;
    }
}
