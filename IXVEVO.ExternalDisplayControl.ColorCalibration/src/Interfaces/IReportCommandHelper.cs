/*
 * Declares one internal method that turns a command type, optional code and parameter bytes into a
 * command byte array.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Calibrations;
using static IXVEVO.ExternalDisplayControl.ColorCalibration.Common.Enums;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Struct;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces
{
    internal interface IReportCommandHelper
    {
        /// <summary>
        /// The code is nullable, so implementations must accept a call without one.
        /// </summary>
        byte[] GetGenericDataCommand(CommandType commandType, CommandCode? commandCode, byte[] commandParameter);
    }

}
