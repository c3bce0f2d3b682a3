/*
 * Holds shared string constants: firmware archive and recipe file names, registry value names with
 * their true values, a folder name, and test-mode keys.
 */
namespace IXVEVO.ExternalDisplayControl.Model.FirmwareUpdate
{
    public class FwConstants
    {
        public const string LastFWUpdatedDate = "LastFwUpdatedDate";
        public const string FirmwareZipFile = "FW.zip";
        public const string RecipeFile = "recipe.xml";
        public const string RegistryFirmwareUpdateType = "FWUPDATETYPE";
        public const string RegistryFirmwareUpdateHandle = "FWUPDATEHANDLE";
        public const string RegistryFirmwareUpdateHandleTrueValue = "True";
        public const string HPxFolderName = "ExternalDisplayControl";

        /// <summary>
        /// Internal, unlike the other constants, so only this assembly can use it.
        /// </summary>
        internal const string RegistryAutoFwUpdateTrue = "True";

		public const string FtpUrlTestMode = "FtpUrlTestMode";

		public const string DisplayUrlTestMode = "DisplayUrlTestMode";
    }
}
