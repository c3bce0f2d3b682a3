/*
 * Reads, lists and writes a monitor's color preset, picked by serial number; the two reads hand
 * their result back through an out parameter and return a bool for success.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Color presets of a monitor (ColorPresetHandler).
    /// </summary>
    public interface IColorPresetHandler
    {
        bool GetColorPresetValue(string serialNumber, out VCPSubFunction vcpSubFunction);
        bool GetSupportedColorPresetValues(string serialNumber, out List<VCPSubFunction> currentColorPresets);
        bool SetColorPresetValue(string serialNumber, VCPSubFunction vcpSubFunction);
    }
}
