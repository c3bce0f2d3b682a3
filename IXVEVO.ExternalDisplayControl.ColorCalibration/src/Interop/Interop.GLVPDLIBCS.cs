using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using System.Security;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interop
{
    /// <summary>
    /// GLHUB API command error code
    /// </summary>
    public enum GLHubAPICommandResult
    {
        /// <summary>
        /// Command process OK
        /// </summary>
        ErrorCodeOk,

        /// <summary>
        /// GL Library not inited
        /// </summary>
        ErrorCodeSdkNotInit,

        /// <summary>
        /// Command execution failed, API returned false.
        /// </summary>
        ErrorCodeFunctionFailed,

        /// <summary>
        /// Invalid parameter specified
        /// </summary>
        ErrorCodeInvalidParameter,

        /// <summary>
        /// File not exist
        /// </summary>
        ErrorCodeFileNotExist,

        /// <summary>
        /// Command count
        /// </summary>
        ErrorCodeCount
    }
}
