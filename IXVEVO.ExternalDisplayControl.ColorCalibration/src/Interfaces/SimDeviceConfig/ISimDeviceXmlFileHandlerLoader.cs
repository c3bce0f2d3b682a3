using IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces.SimDeviceConfig
{
    /// <summary>
    /// Simulated device configuration handler interface
    /// </summary>
    public interface ISimDeviceXmlFileHandlerLoader
    {
        /// <summary>
        /// Import simulated device configuration
        /// </summary>
        SimulatedDevice GetSimulatedDevices();

        /// <summary>
        /// Save Simulated device configuration
        /// </summary>
        void SaveSimulatedDevices(SimulatedDevice simulatedDevice);
    }
}
