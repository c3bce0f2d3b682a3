using IXVEVO.DesktopPartition.Interfaces;
using Microsoft.Win32;

namespace IXVEVO.DesktopPartition.Helper
{
    /// <summary>
    /// Per-user settings in the registry (HKCU), each display's under the key named by its serial
    /// number below the given path; ReadLocalMachineReg reads HKLM.
    /// </summary>
    public class RegistryWatcher : IRegistryWatcher
    {
        public bool DeleteKey(string displayName, string keyName, string subKey)
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(displayName, subKey), true);
            if (key?.GetValue(keyName) == null)
            {
                return false;
            }
            key.DeleteValue(keyName);
            return true;
        }

        public bool CheckKeyNameExistence(string displaySerialNumber, string keyName, string regPath)
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(displaySerialNumber, regPath));
            return key?.GetValue(keyName) != null;
        }

        public bool Write(string displayName, string keyName, object value, string subKey)
        {
            using RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath(displayName, subKey));
            key.SetValue(keyName, value);
            return true;
        }

        public string Read(string displayName, string keyName, string subKey)
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(displayName, subKey));
            return key?.GetValue(keyName)?.ToString();
        }

        public string ReadLocalMachineReg(string regFolder, string Key)
        {
            using RegistryKey key = Registry.LocalMachine.OpenSubKey(regFolder);
            return key?.GetValue(Key)?.ToString();
        }

        /// <summary>
        /// The layout bytes are PARTITIONVALUE; CUSTOMPARTITION tells a custom layout from a
        /// standard one.
        /// </summary>
        public byte[] GetPartition(string serialNumber, out bool custom)
        {
            using RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(serialNumber, Constants.AppRegPath));
            custom = bool.TryParse(key?.GetValue(Constants.RegistryCustomPartition)?.ToString(), out bool isCustom) && isCustom;
            return key?.GetValue(Constants.RegistryPartitionValue) as byte[];
        }

        private static string KeyPath(string displayName, string subKey)
        {
            return string.IsNullOrEmpty(displayName) ? subKey : subKey + "\\" + displayName;
        }
    }
}
