using IXVEVO.ExternalDisplayControl.Enumerations;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// To provide device SDKs that support multiple monitors (for examaple Multi-Wing Product, which will have small monitors on both sides of the main display) Zone(s) are introduced
    /// This interface inherits the IColorPresetHandler interface and introduces interface methods which supports the Zone 
    /// </summary>
    public interface IColorPresetHandlerV2 : IColorPresetHandler
    {
        /// <summary>
        /// This method returns the Color Mode (Color Preset) value which is available for a sereial number.
        /// </summary>
        /// <param name="serialNumber"> Serial number of the monitor</param>
        /// <param name="vcpSubFunction"> Color Preset Value for the device
        /// Valid Range: 0XF0XX – 0XF06F
        /// example: Native (0XF0h)
        /// sRGB (0XF2h)
        /// Gamma 2.4 (0XF4h)
        /// External Display Control SDK Sample App will provide the options to display the values based on the encoding or in string format.
        /// All Color Preset Code Values are reviewed in 101 sample app
        /// </param>
        VCPErrorCode GetColorPresetValue(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// This method sets or applys the Color Mode (Color Preset) value for given serialNumber.
        /// </summary>
        /// <param name="serialNumber"> Serial number of the monitor</param>
        /// <param name="vcpSubFunction"> Color Preset Value for the device
        /// Valid Range: 0XF0XX – 0XF06F
        /// example: Native (0XF0h)
        /// sRGB (0XF2h)
        /// Gamma 2.4 (0XF4h)
        /// External Display Control SDK Sample App will provide the options to display the values based on the encoding.
        /// All Color Preset Code Values are reviewed in 101 sample app
        /// </param>
        VCPErrorCode SetColorPresetValue(string serialNumber, VCPSubFunction vcpSubFunction);

        /// <summary>
        /// To get the status of rgb gain value has support for a given serialNumber 
        /// </summary>
        /// <param name="serialNumber"> Serial number of the monitor</param>
        /// <param name="vcpSubFunction">
        /// x1A = RGB gain color temperature control is disabled
        /// x1B = RGB gain color temperature control is enabled
        /// </param>
        VCPErrorCode GetRGBGainControlStatus(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// To read the RGB value ,RGB gain can be read independently by passing the respective submode (ie x16, x18, x1A) when Zone is set to Zone1.
        /// if Zone is set to Zone2 the submodes x12, x14, x16 will be used.
        /// </summary>
        /// <param name="serialNumber">Serial number of the monitor</param>
        /// <param name="vcpMasterFunction">
        /// VCPMasterFunction.Zone1Submode_RedGain
        /// VCPMasterFunction.Zone1Submode_GreenGain
        /// VCPMasterFunction.Zone1Submode_BlueGain
        /// VCPMasterFunction.Zone2Submode_RedGain
        /// VCPMasterFunction.Zone2Submode_GreenGain
        /// VCPMasterFunction.Zone2Submode_BlueGain
        /// </param>
        /// <param name="value"> Current value software</param>
        /// <returns>VCPErrorCode.Success in case of success else appropriate error code</returns>
        VCPErrorCode GetRGBGainValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value);

        /// <summary>
        /// To read the RGB value ,RGB gain can be read independently by passing the respective submode (ie x16, x18, x1A) when Zone is set to Zone1.
        /// if Zone is set to Zone2 the submodes x12, x14, x16 will be used.
        /// </summary>
        /// <param name="serialNumber">Serial number of the monitor</param>
        /// <param name="vcpMasterFunction">
        /// VCPMasterFunction.Zone1Submode_RedGain
        /// VCPMasterFunction.Zone1Submode_GreenGain
        /// VCPMasterFunction.Zone1Submode_BlueGain
        /// VCPMasterFunction.Zone2Submode_RedGain
        /// VCPMasterFunction.Zone2Submode_GreenGain
        /// VCPMasterFunction.Zone2Submode_BlueGain 
        /// </param>
        /// <param name="value"> Current value software</param>
        /// <param name="maxValue">Maximum value software</param>
        /// <returns>VCPErrorCode.Success in case of success else appropriate error code</returns>
        VCPErrorCode GetRGBGainValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value, out int maxValue);

        /// <summary>
        /// RGB gain can be written independently by passing the respective submode (ie 0x16, 0x18, 0x1A) when Zone is set to Zone1.
        /// if Zone is set to Zone2 the submodes 0x12, 0x14, 0x16 will be used.
        /// </summary>
        /// <param name="serialNumber">Serial number of the monitor</param>
        /// <param name="vcpMasterFunction">
        /// VCPMasterFunction.Zone1Submode_RedGain
        /// VCPMasterFunction.Zone1Submode_GreenGain
        /// VCPMasterFunction.Zone1Submode_BlueGain
        /// VCPMasterFunction.Zone2Submode_RedGain
        /// VCPMasterFunction.Zone2Submode_GreenGain
        /// VCPMasterFunction.Zone2Submode_BlueGain
        /// </param>
        /// <param name="value">value to be set. The value has to be in the range as provided by GetRGBGainValue().</param>
        /// <returns>VCPErrorCode.Success in case of success else appropriate error code</returns>
        VCPErrorCode SetRGBGainValue(string serialNumber, VCPMasterFunction vcpMasterFunction, int value);

        /// <summary>
        /// This method returns the current default Color Mode (Color Preset) value which is availabe on the monitor
        /// </summary>
        /// <param name="serialNumber"> Serial number of the monitor</param>
        /// <param name="defaultColorPreset">Default Color Preset
        /// Valid Range: 0XF0XX – 0XF06F
        /// example: Native (0XF0h)
        /// sRGB (0XF2h)
        /// Gamma 2.4 (0XF4h)
        /// External Display Control SDK Sample App will provide the options to display the values based on the encoding or in string format.
        /// All Color Preset Code Values are reviewed in 101 sample app
        /// </param>
        /// <returns>VCPErrorCode.Success in case of success else appropriate error code</returns>
        VCPErrorCode GetDefaultColorPreset(string serialNumber, out VCPSubFunction defaultColorPreset);

        /// <summary>
        /// This method returns the current GetUserCalibratedColorPreset Color Mode (Color Preset) value which is availabe on the monitor
        /// </summary>
        /// <param name="serialNumber"> Serial number of the monitor</param>
        /// <param name="userCalColorPreset">User Calibrated Color Preset
        /// Valid Range: 0XF0XX – 0XF06F
        /// example: Native (0XF0h)
        /// sRGB (0XF2h)
        /// Gamma 2.4 (0XF4h)
        /// External Display Control SDK Sample App will provide the options to display the values based on the encoding or in string format.
        /// All Color Preset Code Values are reviewed in 101 sample app
        /// </param>
        /// <returns>VCPErrorCode.Success in case of success else appropriate error code</returns>
        VCPErrorCode GetUserCalibratedColorPreset(string serialNumber, out List<VCPSubFunction> userCalColorPreset);
    }
}
