using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Interface for Theft Handler version 2, extending the original ITheftHandler.
    /// Provides enhanced theft deterrence management functionality.
    /// </summary>
    public interface ITheftHandlerV2 : ITheftHandler
    {
        /// <summary>
        /// Gets the current theft deterrence mode of the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="vcpSubFunction">Output parameter containing the current theft deterrence mode.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode GetTheftDeterrence(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Sets the theft deterrence mode for the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="vcpSubFunction">The theft deterrence mode to set.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode SetTheftDeterrence(string serialNumber, VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Gets the current theft mode of the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="vcpSubFunction">Output parameter containing the current theft mode.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode GetTheftMode(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Sets the low and high pin values for theft deterrence on the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="lowPin">The low pin value to set.</param>
        /// <param name="highPin">The high pin value to set.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode SetTheftLowPinAndHighPin(string serialNumber, int lowPin, int highPin);

        /// <summary>
        /// Gets the current theft timeout value of the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="value">Output parameter containing the timeout value.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode GetTheftTimeOut(string serialNumber, out int value);

        /// <summary>
        /// Sets the theft timeout value for the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="value">The timeout value to set.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode SetTheftTimeOut(string serialNumber, int value);
    }
}
