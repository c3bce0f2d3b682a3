using System.Windows;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    /// <summary>
    /// Contains infomation about a calibration used to generate a calibration report
    /// </summary>
    public class CalibrationInfo
    {
        /// <summary>
        /// Gets the simulation base path if executing a simulation
        /// </summary>
        public string SimulationBasePath { get; private set; }

        /// <summary>
        /// Gets the calibration mode in use
        /// </summary>
        public uint CalibrationMode { get; private set; }

        /// <summary>
        /// Gets the monitors serial number
        /// </summary>
        public string SerialNumber { get; private set; }

        /// <summary>
        /// Gets the monitor handle
        /// </summary>
        public nint MonitorHandle { get; private set; }

        /// <summary>
        /// Gets the rect for monitor size
        /// </summary>
        public Rect MonitorRect { get; private set; }

        /// <summary>
        /// Gets or sets the monitor's user friendly name
        /// </summary>
        public string UserFriendlyName { get; set; }

        /// <summary>
        /// Gets or sets the monitor's product code
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// Initializes a CalibrationInfo instance
        /// </summary>
        /// <param name="simulationBasePath">Simulation base path</param>
        /// <param name="calibrationMode">Calibration mode</param>
        /// <param name="serialNumber">Monitor's serial number</param>
        /// <param name="monitorHandle">Monitor handle</param>
        /// <param name="monitorRect">Rect for monitor size</param>
        /// <param name="userFriendlyName">Monitor's user friendly name</param>
        /// <param name="productCode">Monitor's product code</param>
        public CalibrationInfo(string simulationBasePath, uint calibrationMode, string serialNumber, nint monitorHandle, Rect monitorRect, string userFriendlyName, string productCode)
        {
            // Every value except the name and product code is set only here and is read-only after
            // construction.
            SimulationBasePath = simulationBasePath;
            CalibrationMode = calibrationMode;
            SerialNumber = serialNumber;
            MonitorHandle = monitorHandle;
            MonitorRect = monitorRect;
            UserFriendlyName = userFriendlyName;
            ProductCode = productCode;
        }
    }
}
