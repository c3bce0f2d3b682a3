using IXVEVO.ExternalDisplayControl.Enumerations;
using System.Collections;

namespace IXVEVO.ExternalDisplayControl.Interfaces.Model.Scheduler
{
    /// <summary>
    /// Interface for Power Scheduler Handler V2.
    /// Provides enhanced capabilities for managing power scheduling functionality.
    /// </summary>
    public interface IPowerSchedulerHandlerV2 : IPowerSchedulerHandler
    {
        /// <summary>
        /// Gets the power scheduler details of the specified display device.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="data">ArrayList containing the scheduled details.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode GetScheduledDetails(string serialNumber, ref ArrayList data);

        /// <summary>
        /// Gets the power scheduler details of the specified display device for the given occurrence.
        /// </summary>
        /// <param name="serialNumber">The serial number of the display device.</param>
        /// <param name="occurrence">The occurrence of scheduler.</param>
        /// <param name="data">ArrayList containing the scheduler details.</param>
        /// <returns>VCP error code indicating success or failure of the operation.</returns>
        VCPErrorCode GetVCPSchedulerDetails(string serialNumber, SchedulerOccurrence occurrence, ref ArrayList data);
    }
}
