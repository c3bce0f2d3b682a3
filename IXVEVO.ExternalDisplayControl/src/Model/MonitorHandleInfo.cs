/*
 * Immutable bundle of a monitor handle, its MonitorInfoEx data and its identifying strings, all
 * fixed by the constructor.
 */
using IXVEVO.ExternalDisplayControl.Structures;
using System;
namespace IXVEVO.ExternalDisplayControl.Model
{
    public class MonitorHandleInfo
    {
        public IntPtr MonitorHandle { get; private set; }
        public MonitorInfoEx MonitorInfo { get; private set; }
        public string UseFriendlyName { get;}
        public string DeviceID { get; }
        public string UID { get; }
        public MonitorHandleInfo(IntPtr monitorHandle, MonitorInfoEx monitorInfo, string userFriendlyName, string serialNumber,string uid)
        {
            this.MonitorHandle = monitorHandle;
            this.MonitorInfo = monitorInfo;
            this.UseFriendlyName = userFriendlyName;
            // The serialNumber argument is stored as DeviceID.
            this.DeviceID = serialNumber;
            this.UID = uid;
        }
    }
}
