namespace IXVEVO.ExternalDisplayControl.Model
{
    /// <summary>
    /// Represents display data obtained from Windows Management Instrumentation (WMI).
    /// </summary>
    /// <remarks>
    /// Instances of this class hold information about a display, including its instance path, active status 
    /// and EDID block data. This class is typically used to encapsulate the results of WMI queries related to display data.
    /// </remarks>
    /// <param name="instancePath">The WMI instance path of the monitor.</param>
    /// <param name="isActive">if the flag truthy</param>
    /// <param name="edidBlockData">The EDID information obtained from the registry.</param>
    internal class WmiDisplayData
    {
        /// <summary>
        /// WMI instance path used to tell one monitor's data apart from another's.
        /// </summary>
        public string InstancePath { get; set; }

        /// <summary>
        /// Kept as the string given to the constructor, not parsed into a bool.
        /// </summary>
        public string IsActive { get; set; }

        /// <summary>
        /// Nullable, so a display can be recorded even when no EDID block was read.
        /// </summary>
        public byte[]? EdidBlockData { get; set; }

        public WmiDisplayData(string instancePath, string isActive, byte[]? edidBlockData)
        {
            this.InstancePath = instancePath;
            this.IsActive = isActive;
            this.EdidBlockData = edidBlockData;
        }
    }
}
