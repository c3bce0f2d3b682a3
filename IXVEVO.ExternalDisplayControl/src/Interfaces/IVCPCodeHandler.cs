using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Interface for handling VCP (Virtual Control Panel) codes and their mappings.
    /// Defines methods for converting between VCP master/sub functions and their hex byte representations.
    /// </summary>
    public interface IVCPCodeHandler
    {
        /// <summary>
        /// Gets VCP command function details.
        /// </summary>
        /// <param name="vcpMasterFunction">IXVEVO VCP master function.</param>
        /// <param name="IsSubCodeArchitect">Flag indicating if sub-code architecture is used.</param>
        /// <param name="featureType">Type of VCP feature.</param>
        /// <param name="vcpCommandByte">VCP command byte value.</param>
        /// <param name="subCodeByte">Sub-code byte value if applicable.</param>
        void GetHexValueOfVCPMasterFunction(VCPMasterFunction vcpMasterFunction, out bool IsSubCodeArchitect,
            out FeatureType featureType, out byte vcpCommandByte, out byte subCodeByte);

        /// <summary>
        /// Gets VCP command function for the byte value.
        /// </summary>
        /// <param name="vcpCommandByte">VCP command byte value.</param>
        /// <returns>VCPMasterFunction enum value.</returns>
        VCPMasterFunction GetVCPMasterFunctionOfByte(byte vcpCommandByte);

        /// <summary>
        /// Gets VCP command function for the byte and sub-code byte value.
        /// </summary>
        /// <param name="vcpCommandByte">VCP command byte value.</param>
        /// <param name="subCodeByte">Sub-code byte value.</param>
        /// <returns>VCPMasterFunction enum value.</returns>
        VCPMasterFunction GetVCPMasterFunctionOfByte(byte vcpCommandByte, byte subCodeByte);

        /// <summary>
        /// Gets VCP sub function byte value for the VCP master and sub function enum.
        /// </summary>
        /// <param name="vcpMasterFunction">IXVEVO VCP master function.</param>
        /// <param name="vcpSubFunction">IXVEVO VCP sub function.</param>
        /// <param name="vcpSubFunctionByte">Output parameter for the VCP sub function byte value.</param>
        /// <returns>True if successful.</returns>
        bool GetHexValueOfVCPSubFunction(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, out int vcpSubFunctionByte);

        /// <summary>
        /// Gets VCP sub function value for the byte value.
        /// </summary>
        /// <param name="vcpSubCommandByte">VCP sub function byte value.</param>
        /// <param name="vcpMasterFunction">IXVEVO VCP master function.</param>
        /// <returns>VCPSubFunction enum value.</returns>
        VCPSubFunction GetVCPSubFunctionOfByte(int vcpSubCommandByte, VCPMasterFunction vcpMasterFunction);
    }
}
