using IXVEVO.ExternalDisplayControl.Enumerations;

namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.Camera
{
    /// <summary>
    /// Interface for AI Camera Control in Version 2.
    /// Defines AI camera setting operations including auto framing, background blur, and HDR.
    /// </summary>
    public interface ICameraHandlerV2 : ICameraHandler 
    {
        /// <summary>
        /// Gets the current status of AI Camera auto framing on the specified display device using VCP.
        /// </summary>
        /// <param name="serialNumber">The unique identifier for the target display device.</param>
        /// <param name="vcpSubFunction">Output parameter containing the current auto framing mode setting.</param>
        /// <returns>VCPErrorCode indicating success or specific error condition during the operation.</returns>
        VCPErrorCode GetAICameraAutoFramingWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Sets the AI Camera auto framing mode on the specified display device using VCP.
        /// </summary>
        /// <param name="serialNumber">The unique identifier for the target display device.</param>
        /// <param name="vcpSubFunction">The desired auto framing mode to be applied.</param>
        /// <returns>VCPErrorCode indicating success or specific error condition during the operation.</returns>
        VCPErrorCode SetAICameraAutoFramingWithVCP(string serialNumber, VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Gets the current status of AI Camera background blur on the specified display device using VCP.
        /// </summary>
        /// <param name="serialNumber">The unique identifier for the target display device.</param>
        /// <param name="vcpSubFunction">Output parameter containing the current background blur mode setting.</param>
        /// <returns>VCPErrorCode indicating success or specific error condition during the operation.</returns>
        VCPErrorCode GetAICameraBGBlurWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Sets the AI Camera background blur mode on the specified display device using VCP.
        /// </summary>
        /// <param name="serialNumber">The unique identifier for the target display device.</param>
        /// <param name="vcpSubFunction">The desired background blur mode to be applied.</param>
        /// <returns>VCPErrorCode indicating success or specific error condition during the operation.</returns>
        VCPErrorCode SetAICameraBGBlurWithVCP(string serialNumber, VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Gets the current HDR (High Dynamic Range) setting of the AI Camera on the specified display device using VCP.
        /// </summary>
        /// <param name="serialNumber">The unique identifier for the target display device.</param>
        /// <param name="vcpSubFunction">Output parameter containing the current HDR mode setting.</param>
        /// <returns>VCPErrorCode indicating success or specific error condition during the operation.</returns>
        VCPErrorCode GetAICameraHDRWithVCP(string serialNumber, out VCPSubFunction vcpSubFunction);

        /// <summary>
        /// Sets the HDR (High Dynamic Range) mode of the AI Camera on the specified display device using VCP.
        /// </summary>
        /// <param name="serialNumber">The unique identifier for the target display device.</param>
        /// <param name="vcpSubFunction">The desired HDR mode to be applied.</param>
        /// <returns>VCPErrorCode indicating success or specific error condition during the operation.</returns>
        VCPErrorCode SetAICameraHDRWithVCP(string serialNumber, VCPSubFunction vcpSubFunction);
    }
}
