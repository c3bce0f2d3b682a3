/*
 * Exposes a given SimDeviceXmlFileHandler through ISimDeviceXmlFileHandlerLoader by forwarding
 * load and save calls unchanged, so its null results and logged failures reach callers as they
 * are. The handler is set once, at construction.
 */
using IXVEVO.ExternalDisplayControl.ColorCalibration.Interfaces.SimDeviceConfig;
using IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig
{
   public class SimDeviceXmlFileHandlerLoader : ISimDeviceXmlFileHandlerLoader
   {
      private SimDeviceXmlFileHandler _deviceXmlFileHandler { get;  set; }

      public SimDeviceXmlFileHandlerLoader(SimDeviceXmlFileHandler deviceXmlFileHandler)
      {
         _deviceXmlFileHandler = deviceXmlFileHandler;
      }

      public SimulatedDevice GetSimulatedDevices()
      {
         return _deviceXmlFileHandler.GetSimulatedDevices();
      }

      public void SaveSimulatedDevices(SimulatedDevice simulatedDevice)
      {
         _deviceXmlFileHandler.SaveSimulatedDevices(simulatedDevice);
      }
   }
}
