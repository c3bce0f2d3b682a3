namespace IXVEVO.DesktopPartition.Interfaces
{
    /// <summary>
    /// Reads and writes settings stored per display and key name.
    /// </summary>
    public interface IRegistryWatcher
    {
        /// <summary>
        /// This function will delete the regfolderpath provided to it in the format of \System\CurrentControlSet\Control\ViCP\{IntelBDSerial} for example
        /// </summary>
        /// <param name="subKey"></param>
        /// <returns></returns>
        bool DeleteKey(string displayName, string keyName, string subKey);

        bool CheckKeyNameExistence(string displaySerialNumber, string keyName, string regPath);

        /// <summary>
        /// This function will write to the registry file provided a subkey and creates a registryfolder if the folder doesnt exist. 
        /// </summary>
        /// <param name="keyName"></param>
        /// <param name="value"></param>
        /// <param name="subKey"></param>
        bool Write(string displayName, string keyName, object value, string subKey);

        string Read(string displayName, string keyName, string subKey);
        string ReadLocalMachineReg(string regFolder, string Key);

        /// <summary>
        /// Returns the stored layout bytes for a display serial number; custom reports whether it
        /// was user-defined.
        /// </summary>
        byte[] GetPartition(string serialNumber, out bool custom);
    }
}
