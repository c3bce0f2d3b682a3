/*
 * Controls the enhance-light overlay: it is disabled per monitor by serial number, its data is
 * saved as XML, and a monitor list is checked at startup.
 */
using IXVEVO.ExternalDisplayControl.Model;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// The enhance-light overlay (EnhanceLightHandler).
    /// </summary>
    public interface IEnhanceLightHandler
    {
        void DisableEnhanceLight(string serialNumber);
        void SaveXmlSerializedData();
        bool ShowELOnAppInitialization(List<MonitorInfo> monitorInfos);
    }
}
