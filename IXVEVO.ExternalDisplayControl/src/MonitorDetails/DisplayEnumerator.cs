/*
 * Finds the displays attached to the desktop, builds a MonitorInfo record for each and reads
 * per-monitor details through VCP feature calls. EnumerateDisplays runs a fixed pipeline. It reads
 * the topology into DisplayMode, lets the EnumDisplayMonitors callback MonitorEnum collect
 * handle-to-device matches into the static _monitorInfos list, and merges them into the caller's
 * list by UID. It then swaps each kept entry's handle for a physical monitor handle and adds work
 * areas, friendly names, EDID data and distinct serial numbers. FillVCPBasedDetails runs later for
 * one monitor and relies on that pipeline's physical handle, VCPCodeHandler, ModelName and
 * SerialNumber; it reads firmware strings first because their PackageRevision keys the per-model
 * JSON capability cache, then the capability string, the feature lists and the power table.
 * _physicalMonitorsCount, _physicalMonitorArray and _monitorInfos are overwritten on each
 * enumeration, so their contents only describe the latest call.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Factory;
using IXVEVO.ExternalDisplayControl.Helpers;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Structures;
using IXVEVO.ExternalDisplayControl.Utilities;
using IXVEVO.ExternalDisplayControl.VCPManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.Tracing;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace IXVEVO.ExternalDisplayControl.MonitorDetails
    {
    /// <summary>
    /// Holds enumeration state between calls. _monitorInfos and _displayControls are static, so
    /// every instance shares them, and each constructor call replaces _displayControls for all
    /// instances.
    /// </summary>
    public class DisplayEnumerator
        {
        private ILogger _logger;
        /// <summary>
        /// Count of physical monitors behind the last HMONITOR queried. Both MonitorEnum and
        /// FillHandleDeviceCollection write it, so its value depends on which of them ran last.
        /// </summary>
        private uint _physicalMonitorsCount;
        /// <summary>
        /// Physical monitors of the entry FillHandleDeviceCollection is processing; one element's
        /// handle is copied into that entry's MonitorHandle.
        /// </summary>
        private PhysicalMonitor[] _physicalMonitorArray;
        /// <summary>
        /// Handle-to-device matches that MonitorEnum collects for the current enumeration; each
        /// GetMonitorsWithHandle call replaces it with a new list before enumerating.
        /// </summary>
        private static List<MonitorHandleInfo> _monitorInfos;
        static DisplayControls _displayControls = null;
        private Utilities.ResolutionOrientationHelper _resolutionOrientationHelper;
        /// <summary>
        /// Compared with the lower-cased ModelName to decide whether the KVM and USB1 bind features
        /// are stripped from a monitor.
        /// </summary>
        private const string ModelName334wpG2 = "hp 334wp g2";
        /// <summary>
        /// Per-instance lock around cache file reads and writes. Two DisplayEnumerator instances do
        /// not exclude each other.
        /// </summary>
        private readonly object _capabilityCacheLock = new object();

        /// <summary>
        /// The logger is used at once, so it must not be null.
        /// </summary>
        public DisplayEnumerator(ILogger logger, DisplayControls displayControls)
            {
            _logger = logger;
            _displayControls = displayControls;
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Constructor");
            _resolutionOrientationHelper = new Utilities.ResolutionOrientationHelper();
            }

        /// <summary>
        /// Written by EnumerateDisplays and ReEnumerate before device enumeration; MonitorEnum
        /// reads it during the callback.
        /// </summary>
        internal DisplayConfigTopologyId DisplayMode { get; set; }
        /// <summary>
        /// Runs the enumeration stages in a fixed order on a new list, and each later stage reads
        /// what earlier ones wrote. An exception that escapes a stage is logged here and stops the
        /// remaining stages; the list filled so far is returned, never null.
        /// </summary>
        internal List<MonitorInfo> EnumerateDisplays(bool includeInternalDisplay)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside EnumerateDisplays");
            var monitorInfo = new List<MonitorInfo>();
            try
                {
                // Must run before FillHandleDeviceCollection, because MonitorEnum reads
                // DisplayMode to choose its External branch.
                DisplayMode = GetDisplayMode();
                FillHandleDeviceCollection(ref monitorInfo, includeInternalDisplay);
                _resolutionOrientationHelper.FillResolutionOrientationData(ref monitorInfo);
                // Runs after FillHandleDeviceCollection so that monitors it labelled Internal keep
                // that type when this stage marks the others External.
                GetMonitorFriendlyName(ref monitorInfo);
                // FillEDIDDetails supplies the EDIDBlock that GetEDIDBasicDetails parses, so these
                // two calls cannot be swapped.
                FillEDIDDetails(ref monitorInfo);
                GetEDIDBasicDetails(ref monitorInfo);
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            return monitorInfo;
            }
        /// <summary>
        /// Runs the VCP-based reads for one monitor in order and returns the first non-Success code
        /// from the firmware or capability reads. Feature filling and the power table report
        /// nothing here; a failed power read only leaves PowerConsumptionCollection null. Firmware
        /// goes first because GetEDIDCapability keys its cache on FirmwareInfo.PackageRevision.
        /// </summary>
        internal VCPErrorCode FillVCPBasedDetails(ref MonitorInfo monitorInfos)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside FillVCPBasedDetails");
            var errortValue = FillFirmwareDetails(ref monitorInfos);
            if (errortValue != VCPErrorCode.Success)
                {
                return errortValue;
                }
            errortValue = GetEDIDCapability(ref monitorInfos);
            if (errortValue != VCPErrorCode.Success)
                {
                return errortValue;
                }
             // The power table is built from the VCPMasterFeatures list as the feature step leaves
             // it, so this order matters.
             FillVCPBasedFeatures(ref monitorInfos);
            FillPowerConsumptionValues(ref monitorInfos);
            return VCPErrorCode.Success;
            }
        /// <summary>
        /// Refreshes only handles, membership and work areas. Entries whose UID is found again keep
        /// their other data and get a new handle; new UIDs are appended with basic fields only. By
        /// default entries missing from the WMI connection map are removed rather than kept as
        /// Internal.
        /// </summary>
        internal void ReEnumerate(ref List<MonitorInfo> monitorInfos, bool includeInternalDisplay = false)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside ReEnumerate");
            DisplayMode = GetDisplayMode();
            FillHandleDeviceCollection(ref monitorInfos, includeInternalDisplay);
            }
        /// <summary>
        /// Refreshes each monitor's Rect from its current work area without filtering entries or
        /// fetching physical handles.
        /// </summary>
        internal void FillWorkArea(ref List<MonitorInfo> monitorInfoSet)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside FillWorkArea");
            // Re-runs monitor enumeration. As a side effect it appends monitors with new UIDs and
            // writes the current HMONITOR into each entry whose UID matched, so the handles passed
            // below are HMONITORs and remain so after this method returns.
            var monitorsWithHandle = GetMonitorsWithHandle(ref monitorInfoSet);
            // The primary monitor is found by Flags being exactly MONITORINFOF_PRIMARY.
            var primaryMonitor = monitorsWithHandle.FirstOrDefault(x => x.MonitorInfo.Flags == (uint)MonitorFlag.MONITORINFOF_PRIMARY);
            if (primaryMonitor != null)
                {
                var primaryMonitorhandle = primaryMonitor.MonitorHandle; // fix for DPL Scaling
                DisplayUtil.SetDPIofPrimaryMonitor(primaryMonitor.MonitorHandle);
                }
            uint physicalMonitorsCount = 0;
            foreach (var monitor in monitorInfoSet.ToList())
                {
                // A handle this call rejects ends the method with an exception that FillWorkArea
                // does not catch, so monitors later in the list keep their old Rect.
                if (!WinApi.GetNumberOfPhysicalMonitorsFromHMONITOR(monitor.MonitorHandle, ref physicalMonitorsCount))
                    {
                    var errorCode = WinApi.GetLastError();
                    var lastError = Marshal.GetLastWin32Error();
                    throw new Exception("Cannot get monitor count!");
                    }
                var monitorHandle = monitorsWithHandle.FirstOrDefault(x => x.MonitorHandle == monitor.MonitorHandle);
                if (monitorHandle != null)
                    {
                    // Width and height come from edge differences: unscaled edges left 1920, top
                    // 0, right 3840, bottom 1040 give Rect(1920, 0, 1920, 1040).
                    var unscaledRect = DisplayUtil.GetUnScaledRect(monitorHandle.MonitorInfo.WorkArea);
                    monitor.Rect = new System.Windows.Rect(unscaledRect.left, unscaledRect.top, unscaledRect.right - unscaledRect.left, unscaledRect.bottom - unscaledRect.top);
                    }
                }
            }
        /// <summary>
        /// Reads the current topology id from the display configuration database.
        /// </summary>
        internal DisplayConfigTopologyId GetDisplayMode()
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : GetDisplayMode");
            DisplayConfigTopologyId topologyId = DisplayConfigTopologyId.Zero;
            // When sizing fails, DisplayConfigTopologyId.Zero is returned unchanged.
            if (WinApi.GetDisplayConfigBufferSizes(QueryDeviceConfigFlags.QdcDatabaseCurrent, out uint pCount, out uint mCount) == 0)
                {
                var allPathArray = new DisplayConfigPathInfo[pCount];
                var allModeArray = new DisplayConfigModeInfo[mCount];
                WinApi.QueryDisplayConfig(QueryDeviceConfigFlags.QdcDatabaseCurrent, ref pCount, allPathArray, ref mCount, allModeArray, out topologyId);
                }
            return topologyId;
            }
        /// <summary>
        /// Enumerates HMONITORs and merges the matches into monitorInfoSet. An entry with a new UID
        /// is appended with its name, friendly name, device id, UID and handle; an existing entry
        /// only gets the new handle. Exceptions are logged, and the matches gathered so far are
        /// returned.
        /// </summary>
        List<MonitorHandleInfo> GetMonitorsWithHandle(ref List<MonitorInfo> monitorInfoSet)
            {
            // A new list replaces the static field before enumeration, so matches from an earlier
            // call never reach CheckMonitorInfos. A list returned by an earlier call stays as it
            // was.
            _monitorInfos = new List<MonitorHandleInfo>();
            try
                {
                _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : GetMonitorsWithHandle");
                // EnumDisplayMonitors calls MonitorEnum synchronously once per HMONITOR before
                // returning, so _monitorInfos is complete when the loop below starts.
                WinApi.EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, MonitorEnum, IntPtr.Zero);
                foreach (var monitorDispInfo in _monitorInfos)
                    {
                    var info = new MonitorInfo
                        {
                        DeviceName = monitorDispInfo.MonitorInfo.DeviceName,
                        UserFriendlyName = monitorDispInfo.UseFriendlyName,
                        DeviceID = monitorDispInfo.DeviceID,
                        UID = monitorDispInfo.UID,
                        MonitorHandle = monitorDispInfo.MonitorHandle
                        };
                    // Entries are matched by UID. If two collected matches share a UID, the first
                    // is appended and the second only overwrites that new entry's handle.
                    var existing = monitorInfoSet.FirstOrDefault(montr => montr.UID == info.UID);
                    if (existing == null)
                            monitorInfoSet.Add(info);
                    else
                            existing.MonitorHandle = info.MonitorHandle;
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            // Callers get the same list object the static field holds, including matches whose UID
            // already existed in monitorInfoSet.
            return _monitorInfos;
            }
        /// <summary>
        /// For one HMONITOR, reads its MONITORINFOEX and maps the monitor devices on all adapters
        /// by DeviceID. It then decides which monitor devices to record against this handle in
        /// _monitorInfos, each with the UID cut from its device id. When the handle covers more
        /// than one physical monitor, it records each monitor of the source; otherwise it picks one
        /// by comparing StateFlags and the names already recorded. It returns true so enumeration
        /// continues to the next handle.
        /// </summary>
        private bool MonitorEnum(IntPtr hMonitor, IntPtr hdcMonitor, ref Structures.Rect lprcMonitor, IntPtr dwData)
            {
            var displayname = string.Empty;
            var id = string.Empty;
            var monitorInfo = new MonitorInfoEx();
            // Win32 reads Size to know how much of the structure to fill; cb on DisplayDevice
            // below serves the same purpose.
            monitorInfo.Size = Marshal.SizeOf(monitorInfo);
            var dispRes = WinApi.GetMonitorInfo(hMonitor, ref monitorInfo);

            var displayDevice = new DisplayDevice();
            displayDevice.cb = Marshal.SizeOf(displayDevice);

            // Holds the first DisplayDevice seen for each DeviceID across all adapters. It is used
            // below to compare StateFlags and device names.
            var displayIDs = new Dictionary<string, DisplayDevice>();

            // Passing null with an index enumerates adapters. Passing an adapter name enumerates
            // that adapter's monitors, and the inner loop steps through them by index until the
            // call fails.
            for (uint device = 0; WinApi.EnumDisplayDevices(null, device, ref displayDevice, 0); device++)
                {
                // The adapter name is copied out because the inner call overwrites displayDevice
                // with monitor data.
                var adapterDeviceName = displayDevice.DeviceName;
                uint monitorNumber = 0;

                while (WinApi.EnumDisplayDevices(adapterDeviceName, monitorNumber, ref displayDevice, 1))
                    {
                    if (!string.IsNullOrEmpty(displayDevice.DeviceName) || !string.IsNullOrEmpty(displayDevice.DeviceID))
                        {
                        // When several devices report the same DeviceID, the first one is kept.
                        if (!displayIDs.ContainsKey(displayDevice.DeviceID))
                            {
                            displayIDs.Add(displayDevice.DeviceID, displayDevice);
                            }
                        // A fresh structure with cb set is prepared before each call, since the
                        // call writes into the structure passed in.
                        displayDevice = new DisplayDevice();
                        displayDevice.cb = Marshal.SizeOf(displayDevice);
                        monitorNumber++;
                        }
                    }
                }

            // adapName keeps the GDI source name, such as \\.\DISPLAY1, before the next call
            // replaces monitorInfo.DeviceName with the name of the first monitor on that source.
            var adapName = monitorInfo.DeviceName;
            // When this succeeds, displayDevice holds that first monitor, and the single-monitor
            // branches below compare against it and copy from it.
            if (WinApi.EnumDisplayDevices(monitorInfo.DeviceName, 0, ref displayDevice, 1))
                {
                monitorInfo.DeviceName = displayDevice.DeviceName;
                }
            // A count above one means several physical monitors show this one source, which
            // FillHandleDeviceCollection treats as duplication mode. The count lands in the shared
            // field, so it reflects the last handle enumerated.
            WinApi.GetNumberOfPhysicalMonitorsFromHMONITOR(hMonitor, ref _physicalMonitorsCount);
            _logger.WriteLog(EventLevel.Informational, string.Format("physicalMonitorsCount ={0}", _physicalMonitorsCount));
            if (_physicalMonitorsCount > 1)
                {
                // Each monitor of the source gets its own entry with the same hMonitor and its own
                // DeviceName, DeviceID and UID.
                for (uint displayNumber = 0; WinApi.EnumDisplayDevices(adapName, displayNumber, ref displayDevice, 1); displayNumber++)
                    {
                    var newMonitorInfo = monitorInfo;
                    newMonitorInfo.DeviceName = displayDevice.DeviceName;
                    id = displayDevice.DeviceID;
                    displayname = GetUIDFromDeviceId(id);
                    _logger.WriteLog(EventLevel.Informational, "Duplicate mode Adding to monitorInfos - " + displayDevice.DeviceName + " UID:" + displayname);
                    // An entry whose device id yields no UID is not recorded, because merging and
                    // WMI filtering later both key on UID.
                    if (!string.IsNullOrEmpty(displayname))
                        {
                        _monitorInfos.Add(new MonitorHandleInfo(hMonitor, newMonitorInfo, displayDevice.DeviceString, id,displayname));
                        }
                    }
                }
            else   //fix for multi monitor aware app.
                {
                // Counts devices whose StateFlags equal exactly AttachedToDesktop | MultiDriver; a
                // device that also carries another flag does not count. With three devices of
                // which one has an extra flag, equalcount is 2 and the else branch runs.
                int equalcount = 0;
                foreach (var key in displayIDs.Keys)
                    {
                    if (displayIDs[key].StateFlags == (DisplayDeviceStateFlags.AttachedToDesktop | DisplayDeviceStateFlags.MultiDriver))
                        {
                        equalcount++;
                        }
                    }
                _logger.WriteLog(EventLevel.Informational, string.Format("Equal Count ={0} - DisplayIDs.Count = {1}", equalcount, displayIDs.Count));
                //Fix for Extended Discrete: Active Display is not getting enumerated.
                if (equalcount == displayIDs.Count)
                    {
                    // This branch runs when every mapped device has exactly that state, and also
                    // when the map is empty (0 equals 0). It records this source's first monitor
                    // unless an entry with its device name was already recorded.
                    if (!CheckMonitorInfos(displayDevice.DeviceName))
                        {
                        monitorInfo.DeviceName = displayDevice.DeviceName;
                        id = displayDevice.DeviceID;
                        displayname = GetUIDFromDeviceId(id);
                        _logger.WriteLog(EventLevel.Informational, "1st caseExtented_ShowOnly1_2#Adding to monitorInfos - Name :" + monitorInfo.DeviceName + " UID:" + displayname);
                        if (!string.IsNullOrEmpty(displayname))
                            {
                            _monitorInfos.Add(new MonitorHandleInfo(hMonitor, monitorInfo, displayDevice.DeviceString, id, displayname));
                            }
                        }
                    }
                else //Fix: External monitor is not enumerating sometimes.
                    {
                    // Otherwise the first device with exactly that state whose name is not yet
                    // recorded decides the outcome. If it is this source's monitor, it is recorded
                    // and the search ends. If not, and DisplayMode is External, that other device
                    // is recorded under this handle instead. In any other case the search moves to
                    // the next device.
                    foreach (var key in displayIDs.Keys)
                        {
                        if (displayIDs[key].StateFlags == (DisplayDeviceStateFlags.AttachedToDesktop | DisplayDeviceStateFlags.MultiDriver) && !CheckMonitorInfos(displayIDs[key].DeviceName))
                            {
                            if (displayIDs[key].DeviceName == displayDevice.DeviceName)
                                {
                                id = displayDevice.DeviceID;
                                monitorInfo.DeviceName = displayDevice.DeviceName;
                                displayname = GetUIDFromDeviceId(id);
                                _logger.WriteLog(EventLevel.Informational, "currentDisplayMode = External (show only2) ###Adding to monitorInfos - Name :" + monitorInfo.DeviceName + " UID:" + displayname);
                                if (!string.IsNullOrEmpty(displayname))
                                    {
                                    _monitorInfos.Add(new MonitorHandleInfo(hMonitor, monitorInfo, displayDevice.DeviceString, id, displayname));
                                    }
                                break;
                                }
                            else if (DisplayMode == DisplayConfigTopologyId.External) //Fixes three display issues
                                {
                                // The dictionary key is the DeviceID, so the name, id and UID here
                                // belong to the other device, while DeviceString still comes from
                                // this source's monitor.
                                monitorInfo.DeviceName = displayIDs[key].DeviceName;
                                id = key;
                                displayname = GetUIDFromDeviceId(id);
                                // An empty UID ends the search without recording anything.
                                if (string.IsNullOrEmpty(displayname)) break;
                                _monitorInfos.Add(new MonitorHandleInfo(hMonitor, monitorInfo, displayDevice.DeviceString, id, displayname));
                                break;
                                }
                            }
                        }
                    }
                }
            return true;
            }
        /// <summary>
        /// Takes the third '#'-separated part of the id and returns its fourth '&amp;'-separated
        /// piece; for an id shaped A#B#C&amp;D&amp;E&amp;F#G the result is F. Ids lacking either
        /// character give an empty string, which callers treat as having no UID.
        /// </summary>
        private string GetUIDFromDeviceId(string deviceId)
            {
            if (deviceId.Contains("#") && deviceId.Contains("&"))
                {
                return deviceId.Split('#')[2].Split('&')[3];
                }
            else return string.Empty;
            }
        /// <summary>
        /// Compares DeviceName ordinally and case-sensitively against the entries recorded so far
        /// during the current enumeration.
        /// </summary>
        private bool CheckMonitorInfos(string deviceName)
            {
            var pathexists = false;
            if (_monitorInfos.Any(monitorHandleInfo => monitorHandleInfo.MonitorInfo.DeviceName.Equals(deviceName)))
                {
                _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "DisplayEnumerator : CheckMonitorInfos : " + deviceName + " already exists.");
                pathexists = true;
                }
            return pathexists;
            }
        /// <summary>
        /// Decides which entries of monitorInfoSet are kept and what handle each holds. For each
        /// entry it fetches the physical monitors behind its HMONITOR. An entry whose UID appears
        /// in the WMI connection map gets its work-area Rect and a physical monitor handle; other
        /// entries are kept as Internal only when includeInternalDisplay is set and are removed
        /// otherwise. Any exception is logged and ends the loop, so entries not yet reached keep
        /// their HMONITOR and are neither filtered nor labelled.
        /// </summary>
        private void FillHandleDeviceCollection(ref List<MonitorInfo> monitorInfoSet, bool includeInternalDisplay)
            {
            try
                {
                _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : FillHandleDeviceCollection");
                // Selects which element of the physical monitor array an entry gets. Once any
                // entry has had more than one physical monitor, it rises by one after each entry:
                // two entries sharing an HMONITOR with two physical monitors get elements 0 and 1.
                int physicalMonitorIndex = 0;
                bool isDuplicationmode = false;
                var monitorsWithHandle = GetMonitorsWithHandle(ref monitorInfoSet);
                var primaryMonitor = monitorsWithHandle.FirstOrDefault(x => x.MonitorInfo.Flags == (uint)MonitorFlag.MONITORINFOF_PRIMARY);
                if (primaryMonitor != null)
                    {
                    var primaryMonitorhandle = primaryMonitor.MonitorHandle; // fix for DPL Scaling
                    DisplayUtil.SetDPIofPrimaryMonitor(primaryMonitor.MonitorHandle);
                    }
                // Refreshed on every call. When the WMI query fails the map is empty, so every
                // entry takes the internal-or-removed path below.
                _videoOutput = GetVideoOutputTechnology();
                // The loop walks a copy because entries may be removed from monitorInfoSet inside
                // it.
                foreach (var monitor in monitorInfoSet.ToList())
                    {
                    // monitor.MonitorHandle is an HMONITOR here for entries whose UID
                    // GetMonitorsWithHandle just matched, since it wrote the fresh handle into
                    // them.
                    if (!WinApi.GetNumberOfPhysicalMonitorsFromHMONITOR(monitor.MonitorHandle, ref _physicalMonitorsCount))
                        {
                        var errorCode = WinApi.GetLastError();
                        var lastError = Marshal.GetLastWin32Error();
                        throw new Exception(string.Format("Cannot get monitor count! - {0}", errorCode));
                        }
                    // The array is reallocated for each entry, so after the loop the field holds
                    // only the last entry's physical monitors.
                    _physicalMonitorArray = new PhysicalMonitor[_physicalMonitorsCount];
                    if (!WinApi.GetPhysicalMonitorsFromHMONITOR(monitor.MonitorHandle, _physicalMonitorsCount, _physicalMonitorArray))
                        {
                        var errorCode = WinApi.GetLastError();
                        var lastError = Marshal.GetLastWin32Error();
                        throw new Exception("Cannot Fill Physical Monitor Array!");
                        }

                    if (_physicalMonitorsCount > 1)
                        {
                        isDuplicationmode = true;
                        }
                    else
                        {
                        // A single-monitor entry takes element 0, but if duplication mode is
                        // already on, the index is still raised to 1 afterwards for the next
                        // entry.
                        physicalMonitorIndex = 0;
                        }
                    // Presence of the UID in the WMI map is what marks a monitor as external here;
                    // the length check keeps the shared index inside the array.
                    if (_videoOutput != null && _videoOutput.ContainsKey(monitor.UID) && _physicalMonitorArray.Length > physicalMonitorIndex)
                        {
                        var monitorHandle = monitorsWithHandle.FirstOrDefault(x => x.MonitorHandle == monitor.MonitorHandle);
                        if (monitorHandle != null)
                            {
                            var unscaledRect = DisplayUtil.GetUnScaledRect(monitorHandle.MonitorInfo.WorkArea);
                            monitor.Rect = new System.Windows.Rect(unscaledRect.left, unscaledRect.top, unscaledRect.right - unscaledRect.left, unscaledRect.bottom - unscaledRect.top);
                            }
                        // From here on MonitorHandle is a physical monitor handle, and the VCP
                        // reads and writes in this class pass it straight to WinApi.
                        monitor.MonitorHandle = _physicalMonitorArray[physicalMonitorIndex].hPhysicalMonitor;
                        // Reflects the physical count of this entry's own HMONITOR, not the
                        // isDuplicationmode flag carried across entries.
                        monitor.Isduplicatemode = 1 < _physicalMonitorsCount ? true : false;
                        _logger.WriteLog(EventLevel.Informational, "####Adding " + monitor.UID + " in MonitorInfoSet");
                        }
                    else
                        {
                        // Entries absent from the WMI map are kept as the built-in display only
                        // when requested. The Integrated name may later be replaced by
                        // GetMonitorFriendlyName or by the EDID model name.
                        if (includeInternalDisplay)
                            {
                            var monitorHandle = monitorsWithHandle.FirstOrDefault(x => x.MonitorHandle == monitor.MonitorHandle);
                            if (monitorHandle != null)
                                {
                                var unscaledRect = DisplayUtil.GetUnScaledRect(monitorHandle.MonitorInfo.WorkArea);
                                monitor.Rect = new System.Windows.Rect(unscaledRect.left, unscaledRect.top, unscaledRect.right - unscaledRect.left, unscaledRect.bottom - unscaledRect.top);
                                }
                            monitor.MonitorHandle = _physicalMonitorArray[physicalMonitorIndex].hPhysicalMonitor;
                            monitor.UserFriendlyName = "Integrated";
                            monitor.MonitorType = MonitorConnectionType.Internal;
                            }
                        else
                            {
                            // Removal acts on the live list while the loop continues over its
                            // copy.
                            monitorInfoSet.Remove(monitor);
                            }
                        }
                    if (isDuplicationmode)
                        {
                        physicalMonitorIndex++;
                        }

                    }
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            _logger.WriteLog(EventLevel.Informational, "Leaving FillHandleDeviceNameCollection");
            }
        /// <summary>
        /// Maps UID to the WMI VideoOutputTechnology value; each FillHandleDeviceCollection call
        /// rebuilds it.
        /// </summary>
        Dictionary<string, uint> _videoOutput = new Dictionary<string, uint>();
        /// <summary>
        /// Builds the UID map from WmiMonitorConnectionParams under root\WMI. The UID is cut from
        /// InstanceName as the fourth '&amp;' piece, truncated at its first '_': an instance name
        /// X&amp;Y&amp;Z&amp;ABC_0 gives the key ABC. Query failures are logged, and whatever was
        /// gathered before them is returned.
        /// </summary>
        Dictionary<string, uint> GetVideoOutputTechnology()
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : GetVideoOutputTechnology");
            Dictionary<string, uint> videoOutput = new Dictionary<string, uint>();

            try
                {
                const string wmiQuery = "SELECT InstanceName, VideoOutputTechnology FROM WmiMonitorConnectionParams";
                var wmiObjectSearcher = new ManagementObjectSearcher(@"root\WMI", wmiQuery);
                foreach (ManagementBaseObject item in wmiObjectSearcher.Get())
                    {
                    string[] pnpcode = null; ;
                    var instname = item.Properties["InstanceName"].Value.ToString();
                    var vidoutput = Convert.ToUInt32(item.Properties["VideoOutputTechnology"].Value);
                    // Rows with either of the two listed VideoOutputTechnology values are left
                    // out, so FillHandleDeviceCollection does not keep the matching monitors as
                    // external.
                    if(!string.IsNullOrEmpty(instname) && !string.IsNullOrEmpty(vidoutput.ToString()) && vidoutput != 2147483648 && vidoutput != 11 )
                        {
                        // Names without '&' leave pnpcode null and are skipped.
                        if (instname.Contains("&"))
                            {
                            pnpcode = instname.Split('&');
                            }
                        if (pnpcode != null)
                            {
                            var uid = pnpcode[3];
                            if (uid.Contains('_')) {
                               uid =  uid.Split('_')[0];
                            }
                            // The first row seen for a UID wins.
                            if (!videoOutput.ContainsKey(uid))
                                {
                                videoOutput.Add(uid, vidoutput);
                                _logger.WriteLog(EventLevel.Informational, string.Format("Filling UID-Video collection{0} : {1}", uid, vidoutput));
                                }
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            return videoOutput;
            }
     /// <summary>
     /// For each monitor, queries the active display paths, finds a path whose source GDI name
     /// equals monitor.DeviceName and copies that path's target friendly name. The path list is
     /// queried again for every monitor. A failed size or query call throws Win32Exception, which
     /// is logged and leaves the remaining monitors unnamed and without type or connection state.
     /// </summary>
     private void GetMonitorFriendlyName(ref List<MonitorInfo> monitorInfoSet)
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : GetMonitorFriendlyName");
            try
                {
                foreach (var monitor in monitorInfoSet)
                    {
                    var ret = WinApi.GetDisplayConfigBufferSizes(QueryDeviceConfigFlags.QdcOnlyActivePaths, out var pathCount, out var modCount);
                    if (ret != 0)
                        {
                        throw new Win32Exception(ret);
                        }

                    var allPathArray = new DisplayConfigPathInfo[pathCount];
                    var allModeArray = new DisplayConfigModeInfo[modCount];

                    // IntPtr.Zero is passed for the topology id, which QueryDisplayConfig accepts
                    // for active-path queries.
                    ret = WinApi.QueryDisplayConfig(QueryDeviceConfigFlags.QdcOnlyActivePaths, ref pathCount, allPathArray, ref modCount, allModeArray, IntPtr.Zero);
                    if (ret != 0)
                        {
                        throw new Win32Exception(ret);
                        }
                    foreach (var pathInfo in allPathArray)
                        {
                        var path = pathInfo;
                        var sourceName = new DisplayconfigSourceDeviceName();
                        sourceName.header.type = DisplayconfigDeviceInfoType.DisplayconfigDeviceInfoGetSourceName;
                        sourceName.header.size = (uint)Marshal.SizeOf(sourceName);
                        sourceName.header.adapterId = path.sourceInfo.adapterId;
                        sourceName.header.id = path.sourceInfo.id;
                        // Both lookups use the path's source adapter id; the source lookup uses
                        // the source id and the target lookup uses the target id.
                        WinApi.DisplayConfigGetDeviceInfo(ref sourceName);

                        // Exact ordinal match on the whole name. If several paths match, the last
                        // one's friendly name is the one kept.
                        if (string.CompareOrdinal(monitor.DeviceName, sourceName.viewGdiDeviceName) == 0)
                            {
                            var targetName = new DisplayconfigTargetDeviceName();
                            targetName.header.type = DisplayconfigDeviceInfoType.DisplayconfigDeviceInfoGetTargetName;
                            targetName.header.size = (uint)Marshal.SizeOf(typeof(DisplayconfigTargetDeviceName));
                            targetName.header.adapterId = path.sourceInfo.adapterId;
                            targetName.header.id = path.targetInfo.id;
                            WinApi.DisplayConfigGetDeviceInfo(ref targetName);

                            // GetEDIDBasicDetails later replaces this with the EDID model name
                            // when one is parsed.
                            monitor.UserFriendlyName = targetName.monitorFriendlyDeviceName;
                            }
                        // Every enumerated monitor is marked connected here, and external unless
                        // FillHandleDeviceCollection, which runs earlier in EnumerateDisplays,
                        // marked it Internal.
                        if (monitor.MonitorType != MonitorConnectionType.Internal)
                            monitor.MonitorType = MonitorConnectionType.External; // default to External.
                        monitor.MonitorConnectionState = MonitorState.Connected;
                        }
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            }
        /// <summary>
        /// Reads each monitor's EDID by UID through the factory reader, with up to four attempts. A
        /// sleep of Constants.TwoSec follows every failure, including the fourth, so a monitor that
        /// never answers blocks the thread through four sleeps. A monitor whose reads all fail
        /// keeps EDIDReadStatus false and its earlier EDIDBlock.
        /// </summary>
        private void FillEDIDDetails(ref List<MonitorInfo> monitorInfoSet)
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : FillEDIDDetails");
            try
                {
                foreach (var monitorInfo in monitorInfoSet)
                    {
                    // index counts failed attempts; the loop ends after a success, or when a
                    // failure finds index already at 3.
                    var index = 0;
                    while (true)
                        {
                        var wmiDisplayData = CreatorFactory.EdidReaderInstance.ReadEdidInfo(monitorInfo.UID);
                        if (wmiDisplayData != null)
                            {
                            _logger.WriteLog(EventLevel.Informational, monitorInfo.UID +" WMI read : Success");
                            monitorInfo.EDIDBlock = wmiDisplayData.EdidBlockData;
                            monitorInfo.ActiveStatus = wmiDisplayData.IsActive;
                            monitorInfo.EDIDReadStatus = true;
                            break;
                            }
                        monitorInfo.EDIDReadStatus = false;
                        _logger.WriteLog(EventLevel.Error, monitorInfo.UID + " WMI read : Failed");
                        Thread.Sleep(Constants.TwoSec);
                        if (index == 3)
                            {
                            break;
                            }
                        index++;
                        }
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            }
        /// <summary>
        /// Parses each monitor's EDID block into its fields through the factory parser, then fills
        /// gaps: ModelName falls back to UnKnown, SerialNumber to the UID, and UserFriendlyName
        /// takes the model name when the EDID gave one. Exceptions are logged and skip the
        /// remaining monitors and the serial check.
        /// </summary>
        private void GetEDIDBasicDetails(ref List<MonitorInfo> monitorInfoSet)
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : GetEDIDBasicDetails");
            try
                {
                foreach (var monitorInfo in monitorInfoSet)
                    {
                    _logger.WriteLog(EventLevel.Informational, "\t ####### Display UID: " + monitorInfo.UID);
                    CreatorFactory.EdidParserInstance.FillEdidData(monitorInfo);
                    // Set only once, so an existing handler survives re-enumeration; the parser's
                    // IsHPManufactured value picks the handler type.
                    if (monitorInfo.VCPCodeHandler == null)
                        {
                        monitorInfo.VCPCodeHandler = monitorInfo.IsHPManufactured ? new VCPCodeHandler() : new VCPCodeHandlerNonHP();
                        }

                    // Because ModelName is never empty after this block, the generic name below is
                    // used only when the EDID gave no model name and UserFriendlyName was still
                    // empty from the earlier stages.
                    if (string.IsNullOrEmpty(monitorInfo.ModelName))
                        {
                        _logger.WriteLog(EventLevel.Warning, "DisplayEnumerator : Inside GetEDIDBasicDetails : " + monitorInfo.UID + " \t ProductNameDescription Empty! assigning unknown");
                        monitorInfo.ModelName = "UnKnown";
                        }
                    else
                        {
                        monitorInfo.UserFriendlyName = monitorInfo.ModelName;
                        _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside GetEDIDBasicDetails : Monitor model UserFriendlyName: " + monitorInfo.UserFriendlyName);
                        }
                    if (string.IsNullOrEmpty(monitorInfo.SerialNumber))
                        {
                        // The UID is used as the serial when the EDID gave none, so such monitors
                        // still get distinct serials when their UIDs differ.
                        monitorInfo.SerialNumber = monitorInfo.UID;
                        _logger.WriteLog(EventLevel.Warning, "DisplayEnumerator : Inside GetEDIDBasicDetails : Failed to read Serial Number from EDID, assigning UID as serial number " + monitorInfo.SerialNumber);
                        }
                    if (string.IsNullOrEmpty(monitorInfo.UserFriendlyName) || monitorInfo.UserFriendlyName == "")
                        {
                        monitorInfo.UserFriendlyName = "Generic PnP Monitor";
                        _logger.WriteLog(EventLevel.Warning, "DisplayEnumerator : Inside GetEDIDBasicDetails : EDID is failing assigning Generic PNP as Monitor model UserFriendlyName: " + monitorInfo.SerialNumber);
                        }
                    }
                // Runs once, after every monitor has its final serial, because grouping needs the
                // whole set.
                CheckForDuplicateSNo(ref monitorInfoSet);
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            }
        /// <summary>
        /// Gives monitors that share a SerialNumber distinct ones by appending -1, -2 and so on in
        /// list order; two monitors with serial ABC become ABC-1 and ABC-2. A UserFriendlyName
        /// equal to the old serial gets the same suffix. The MonitorInfo objects are changed in
        /// place, and the second loop then moves each changed entry to the end of the list.
        /// </summary>
        private void CheckForDuplicateSNo(ref List<MonitorInfo> monitorInfoSet)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside CheckForDuplicateSNo");
            // refMonitorList refers to the same list object as monitorInfoSet, so removals and
            // additions below change the caller's list.
            var refMonitorList = monitorInfoSet;

            var duplicateMonitors = monitorInfoSet
                         .GroupBy(x => x.SerialNumber)
                         .Where(y => y.Count() > 1)
                         .Select(x => x)
                         .ToList();

            var monitorInfos = new List<MonitorInfo>();
            duplicateMonitors.ForEach(x =>
            {
                var count = x.Count();

                int i = 1;
                foreach (var item in x)
                    {
                    if (item.SerialNumber == item.UserFriendlyName)
                        item.UserFriendlyName = item.UserFriendlyName + string.Format("-{0}", i);
                    // The serial is suffixed after the friendly-name check so that the check
                    // compares against the old serial.
                    item.SerialNumber = item.SerialNumber + string.Format("-{0}", i);
                    i++;
                    monitorInfos.Add(item);
                    }

            });
            // Each changed entry is removed and appended again, matched by DeviceID. With monitors
            // A, B, C, where A and C shared a serial and all DeviceIDs differ, the order becomes
            // B, A, C.
            refMonitorList.ToList().ForEach(x =>
            {
                monitorInfos.ForEach(y =>
                {
                    if (x.DeviceID == y.DeviceID)
                        {
                        refMonitorList.Remove(x);
                        refMonitorList.Add(y);
                        }
                });
            });
            // Assigns the same list back; the caller's list already holds the changes.
            monitorInfoSet = refMonitorList;
            }

        /// <summary>
        /// Gets the monitor's capability string and parses it. The current input is read first over
        /// VCP because the cache is keyed by model file, serial number, PackageRevision and input.
        /// On a cache miss the monitor is asked up to three times, waitTime ms apart, and a string
        /// read this way is written back to the cache. Once the input read succeeds, the method
        /// returns Success whether or not a capability string was found, and also after a logged
        /// exception.
        /// </summary>
        internal VCPErrorCode GetEDIDCapability(ref MonitorInfo monitor, int waitTime = 1000)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside GetEDIDCapability");
            if (monitor == null)
                {
                return VCPErrorCode.DisplayNotFound;
                }
            try
                {
                int retryCount = 0;
                VCPSubFunction inputSource = VCPSubFunction.Default;
                // A failed input read returns its code without touching CapabilityString.
                var errorCode = MonitorHelper.Instance.GetVCPFeatureValueWithErrorCode(VCPMasterFunction.InputSelect, monitor, out int temp);
                if (errorCode != VCPErrorCode.Success)
                    {
                    return errorCode;
                    }
                inputSource = (VCPSubFunction)temp;
                // The cache file is read from disk on every call; a missing, blank or unreadable
                // file leaves capabilityCache null.
                GetCapabilityCache(monitor.ModelName, out CapabilityCache capabilityCache);
                if (capabilityCache?.MonitorCacheList != null)
                    {
                    var serialNumber = monitor.SerialNumber;
                    var fwVersion = monitor.FirmwareInfo?.PackageRevision;
                    // The lookup needs both a serial and a firmware package revision; when called
                    // from FillVCPBasedDetails, FillFirmwareDetails has filled the latter just
                    // before.
                    if (!string.IsNullOrWhiteSpace(serialNumber) && !string.IsNullOrWhiteSpace(fwVersion))
                        {
                        var monitorCacheDetails = capabilityCache.MonitorCacheList.FirstOrDefault(x => string.Equals(x.SerialNumber, serialNumber, StringComparison.Ordinal) && string.Equals(x.FWVersion, fwVersion, StringComparison.Ordinal));
                        if (monitorCacheDetails?.InputCacheList != null)
                            {
                            var inputCacheDetails = monitorCacheDetails.InputCacheList.FirstOrDefault(x => x.InputSource == inputSource);
                            // When the serial-and-firmware entry exists, CapabilityString becomes
                            // the cached string for this input, or null if there is none.
                            // Otherwise a string left from an earlier call stays, and no new read
                            // is made.
                            monitor.CapabilityString = inputCacheDetails?.CapabilityString;
                            }
                        }
                    }
                if (string.IsNullOrEmpty(monitor.CapabilityString))
                    {
                    // retryCount goes 1, 2, 3, and each empty result sleeps waitTime ms, including
                    // the third; with the default that is at most three seconds of sleeping plus
                    // the reads.
                    do
                        {
                        monitor.CapabilityString = CreatorFactory.CapabilityParserInstance.GetMonitorCapabilities(monitor.MonitorHandle);
                        retryCount++;
                        if (string.IsNullOrEmpty(monitor.CapabilityString))
                            {
                            _logger.WriteLog(EventLevel.Warning, "DisplayEnumerator : Inside GetEDIDCapability : Capability string is null, Retrying...");
                            Thread.Sleep(waitTime);
                            }
                        else
                            {
                            // The loaded cache object is passed in so that the write merges into
                            // what was read. SetCapabilityCache ignores the call when serial,
                            // firmware or model is blank or the input is Default.
                            SetCapabilityCache(monitor.ModelName, monitor.SerialNumber, inputSource, monitor.FirmwareInfo?.PackageRevision, monitor.CapabilityString, capabilityCache);
                            break;
                            }
                        }
                    while (retryCount != 3);
                    if (string.IsNullOrEmpty(monitor.CapabilityString))
                        {
                        _logger.WriteLog(EventLevel.Error, "DisplayEnumerator : Inside GetEDIDCapability : Capability string read attempts completed and Failed to fetch Capability string for Monitor " + monitor.UID);
                        }
                    }
                if (!string.IsNullOrEmpty(monitor.CapabilityString))
                    {
                    _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside GetEDIDCapability : Monitor" + monitor.UID + " Capability read success : " + monitor.CapabilityString);
                    // Parsing runs for both cached and freshly read strings.
                    CreatorFactory.CapabilityParserInstance.ParseCapability(monitor);
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException(ex);
                }
            return VCPErrorCode.Success;
            }

        /// <summary>
        /// Loads the model's cache file. capabilityCache stays null on a blank model name, a
        /// missing cache directory, a missing or blank file, JSON that yields no entries, or any
        /// exception.
        /// </summary>
        private void GetCapabilityCache(string modelName, out CapabilityCache capabilityCache)
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : GetCapabilityCache");
            capabilityCache = null;
            if (string.IsNullOrWhiteSpace(modelName))
                {
                return;
                }

            try
                {
                // GenerateCacheFilePath creates the cache directory if needed, even though this
                // call only reads.
                string cacheFile = GenerateCacheFilePath(modelName);
                if (string.IsNullOrWhiteSpace(cacheFile))
                    {
                    return;
                    }
                lock (_capabilityCacheLock)
                    {
                    if (!File.Exists(cacheFile))
                        {
                        return;
                        }
                    string jsonText;
                    // ReadWrite sharing lets the file be opened while another handle writes it.
                    // The reader honours a byte-order mark if one is present and reads UTF-8
                    // otherwise.
                    using (var fileStream = new FileStream(cacheFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var reader = new StreamReader(fileStream, new UTF8Encoding(false), true))
                        {
                        jsonText = reader.ReadToEnd();
                        }
                    // A blank file counts as no cache rather than as an error.
                    if (string.IsNullOrWhiteSpace(jsonText))
                        {
                        return;
                        }
                    var deserialized = JsonConvert.DeserializeObject<CapabilityCache>(jsonText);
                    // JSON that deserializes to null or to an empty list is treated like a missing
                    // file.
                    if (deserialized == null ||
                        deserialized.MonitorCacheList == null ||
                        deserialized.MonitorCacheList.Count == 0)
                        {
                        return;
                        }
                    capabilityCache = deserialized;
                    }
                }
            catch (Exception ex)
                {
                _logger?.LogException(ex);
                // Any IO or JSON error also yields no cache, so GetEDIDCapability reads from the
                // monitor instead.
                capabilityCache = null;
                }
            }

        /// <summary>
        /// Merges one capability string into the cache and rewrites the model's file. Entries for
        /// the same serial under another firmware version are dropped, so a monitor keeps only the
        /// entry for its current firmware; within that entry the input is added or its string
        /// replaced. For serial S cached under firmware 1 and 2, writing firmware 2 with input X
        /// removes the firmware 1 entry and adds or updates X under firmware 2.
        /// </summary>
        private void SetCapabilityCache(string modelName, string serialNumber, VCPSubFunction inputSource, string firmWareVersion, string capabilityString, CapabilityCache capabilityCache)
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : SetCapabilityCache");
            if (string.IsNullOrWhiteSpace(modelName) ||
                string.IsNullOrWhiteSpace(serialNumber) ||
                inputSource == VCPSubFunction.Default ||
                string.IsNullOrWhiteSpace(firmWareVersion) ||
                string.IsNullOrWhiteSpace(capabilityString))
                {
                return;
                }

            try
                {
                string cacheFile = GenerateCacheFilePath(modelName);
                if (string.IsNullOrWhiteSpace(cacheFile))
                    {
                    return;
                    }
                lock (_capabilityCacheLock)
                    {
                    // Without a loaded cache a new one is started, so the file is rewritten
                    // holding this entry alone.
                    if (capabilityCache == null || capabilityCache?.MonitorCacheList == null)
                        {
                        capabilityCache = new CapabilityCache(new List<MonitorCacheDetails>());
                        }
                    // The lookup runs before the removal; since removal only targets other
                    // firmware versions, the entry found here is never removed.
                    var monitorCacheEntry = capabilityCache.MonitorCacheList.FirstOrDefault(x => string.Equals(x.SerialNumber, serialNumber, StringComparison.Ordinal) &&
                                                                                                    string.Equals(x.FWVersion, firmWareVersion, StringComparison.Ordinal));
                    // Remove entries of this monitor that were cached for other firmware versions.
                    var cacheToRemove = capabilityCache.MonitorCacheList.Where(x => string.Equals(x.SerialNumber, serialNumber, StringComparison.Ordinal) &&
                                                                                !string.Equals(x.FWVersion, firmWareVersion, StringComparison.Ordinal)).ToList();
                    if (cacheToRemove.Count > 0)
                        {
                        foreach (var item in cacheToRemove)
                            {
                            capabilityCache.MonitorCacheList.Remove(item);
                            }
                        }
                    // A new serial-and-firmware entry starts with this single input.
                    if (monitorCacheEntry == null)
                        {
                        monitorCacheEntry = new MonitorCacheDetails(serialNumber, firmWareVersion, new List<InputCacheDetails>
                        {
                            new InputCacheDetails(inputSource, capabilityString)
                        });
                        capabilityCache.MonitorCacheList.Add(monitorCacheEntry);
                        }
                    else
                        {
                        if (monitorCacheEntry.InputCacheList == null)
                            {
                            monitorCacheEntry.InputCacheList = new List<InputCacheDetails>();
                            }
                        var inputCacheEntry = monitorCacheEntry.InputCacheList.FirstOrDefault(x => x.InputSource == inputSource);
                        if (inputCacheEntry == null)
                            {
                            monitorCacheEntry.InputCacheList.Add(new InputCacheDetails(inputSource, capabilityString));
                            }
                        else
                            {
                            inputCacheEntry.CapabilityString = capabilityString;
                            }
                        }
                    string serializedJson = JsonConvert.SerializeObject(capabilityCache, Formatting.Indented);
                    // FileMode.Create truncates an existing file, so the whole cache is written
                    // each time. The lock only covers calls made through this instance.
                    using (var fileStream = new FileStream(cacheFile, FileMode.Create, FileAccess.Write, FileShare.Read))
                    using (var writer = new StreamWriter(fileStream, new UTF8Encoding(false)))
                        {
                        writer.Write(serializedJson);
                        writer.Flush();
                        }
                    }
                }
            catch (Exception ex)
                {
                _logger?.LogException(ex);
                }
            }

        /// <summary>
        /// Returns null when local application data cannot be resolved or fails MonitorHelper's
        /// ValidateFilePath; otherwise returns a fixed Cache subfolder beneath it.
        /// </summary>
        private string GetCapabilityCacheDirectory()
            {
            string localAppDataDirectory = string.Empty;
            try
                {
                localAppDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                }
            catch (Exception ex)
                {
                _logger?.LogException(ex);
                }
            if(string.IsNullOrWhiteSpace(localAppDataDirectory) || !MonitorHelper.Instance.ValidateFilePath(localAppDataDirectory))
                {
                return null;
                }
            return Path.Combine(localAppDataDirectory, @"IXVEVO\IXVEVO External Control\Cache");
            }

        /// <summary>
        /// Maps a model name to a JSON file in the cache directory, creating the directory on
        /// demand. Invalid file-name characters and spaces become underscores: Model A/B gives
        /// Model_A_B.json, so names that differ only in those characters share one file.
        /// </summary>
        private string GenerateCacheFilePath(string modelName)
            {
            string cacheDirectory = GetCapabilityCacheDirectory();
            if(string.IsNullOrWhiteSpace(cacheDirectory))
                {
                return null;
                }
            if (!Directory.Exists(cacheDirectory))
                {
                Directory.CreateDirectory(cacheDirectory);
                }
            string safeFileName = string.Concat(modelName.Select(ch => Path.GetInvalidFileNameChars().Contains(ch) ? '_' : ch)); // TO handle > < : " / \ | ? * 
            safeFileName = safeFileName.Replace(" ", "_");
            return Path.Combine(cacheDirectory, safeFileName + ".json");
            }

        private void FillVCPBasedFeatures(ref MonitorInfo monitor)
            {
            _logger.WriteLog(EventLevel.Informational, "Inside DisplayEnumerator : FillVCPBasedFeatures");
            // Fills the monitor's feature lists from its parsed capabilities; the removal step
            // that follows works on the lists this call leaves.
            CreatorFactory.CapabilityParserInstance.FillCapabilityBasedFeatures(monitor);
            RemoveKVMandUSB1BindFeature(ref monitor);
            }

        /// <summary>
        /// Applies only when the lower-cased ModelName equals ModelName334wpG2. It removes the KVM
        /// control and USB1 bind master features and the sub-feature entries they list. The matches
        /// are copied with ToList so that VCPMasterFeatures can be changed inside the loop.
        /// </summary>
        private void RemoveKVMandUSB1BindFeature(ref MonitorInfo monitor)
            {
            if (monitor.ModelName?.ToLower() == ModelName334wpG2)
                {
                _logger.WriteLog(EventLevel.Informational, @"Inside DisplayEnumerator : RemoveKVMandUSB1BindFeature");
                var features = monitor.VCPMasterFeatures.Where(x => x.MasterFeature == VCPMasterFunction.KVMControlSettingStatus || x.MasterFeature == VCPMasterFunction.USB1BindSettingStatus).ToList();
                foreach (var feature in features)
                    {
                    foreach (var subFeature in feature.SubFeatures)
                        {
                        // For each listed sub-feature, only the first matching entry is removed.
                        var subFeatureValue = monitor.VCPSubFeatures.FirstOrDefault(sf => sf.SubFeature == subFeature);
                        if (subFeatureValue != null)
                            {
                            monitor.VCPSubFeatures.Remove(subFeatureValue);
                            }
                        }

                    monitor.VCPMasterFeatures.Remove(feature);
                    _logger.WriteLog(EventLevel.Informational, @"RemoveKVMandUSB1BindFeature Completed");
                    }
                }
            }
        /// <summary>
        /// Builds a table from pointer position to watts. For each sub-feature of
        /// PowerConsumptionPointer, it writes that sub-feature as the pointer, reads
        /// PowerConsumption and stores the decoded value under keys 1, 2, 3 and so on in order. Any
        /// failed write or read sets the table to null and stops. Without that feature the table
        /// stays an empty dictionary, and an exception leaves the values stored so far.
        /// </summary>
        internal void FillPowerConsumptionValues(ref MonitorInfo monitor)
            {
            try
                {
                int count = 1;
                monitor.PowerConsumptionCollection = new Dictionary<int, double>();
                var feature = monitor?.VCPMasterFeatures?.FirstOrDefault(masterFeature => masterFeature.MasterFeature == VCPMasterFunction.PowerConsumptionPointer)?.SubFeatures;
                if (feature != null)
                    {
                    _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside FillPowerConsumptionValues : Filling Power consumption value  table - " + monitor.UserFriendlyName);
                    foreach (var subFeature in feature)
                        {
                        // Both parts start at 0, so a reply with two or fewer hex digits has zero
                        // watts.
                        string wattsHex = "0";
                        string hundredthsHex = "0";
                        // send a command to set the pointer x003(7F,6F,...)
                        if (MonitorHelper.Instance.SetNonContinuousVCPFeatureValue(VCPMasterFunction.PowerConsumptionPointer, subFeature, monitor))
                            {
                            // get the current pointer value
                            if (MonitorHelper.Instance.GetVCPFeatureValue(VCPMasterFunction.PowerConsumption, monitor, out int powerCons))
                                {
                                // tehn convert the hex value to strings
                                var powerHex = powerCons.ToString("X");
                                // The hex text is split so that its last two digits are the
                                // fraction part and any leading digits are watts. Values with five
                                // or more hex digits match no branch and decode to 0.
                                if (powerHex.Length == 4)
                                    {
                                    hundredthsHex = powerHex.Substring(2, 2);
                                    wattsHex = powerHex.Substring(0, 2);
                                    }
                                else if (powerHex.Length == 3)
                                    {
                                    hundredthsHex = powerHex.Substring(1, 2);
                                    wattsHex = powerHex.Substring(0, 1);
                                    }
                                else if (powerHex.Length == 2)
                                    {
                                    hundredthsHex = powerHex.Substring(0, 2);
                                    }
                                else if (powerHex.Length == 1)
                                    {
                                    hundredthsHex = powerHex.Substring(0, 1);
                                    }

                                //calculate values 
                                double powerValDec = Math.Truncate((Convert.ToInt32(hundredthsHex, 16) / 100d) * 10d) / 10d;
                                // Example: 0x1A32 gives watts 0x1A = 26 and fraction 0x32 = 50,
                                // and 50/100*10 = 5, divided by ten is 0.5, so the total is 26.5.
                                // Only one decimal is kept: 0x19 = 25 gives 2.5, truncated to 2,
                                // so 0.2. Fractions of 0x64 or more add a whole watt or more, e.g.
                                // 0xFF adds 2.5.
                                double Powervalue = Convert.ToInt32(wattsHex, 16) + powerValDec;
                                monitor?.PowerConsumptionCollection?.Add(count, Powervalue);
                                _logger.WriteLog(EventLevel.Informational, string.Format("{0} --- {1}", count, Powervalue));
                                count++;
                                }
                            else
                                {
                                monitor.PowerConsumptionCollection = null;
                                return;
                                }
                            }
                        else
                            {
                            monitor.PowerConsumptionCollection = null;
                            return;
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException("DisplayEnumerator : Inside FillPowerConsumptionValues : Error while reading/filling power conception Collection ", ex);
                }
            }
        /// <summary>
        /// Decodes like FillPowerConsumptionValues but reports the outcome. OSDOpenError from the
        /// pointer write or the read returns at once and keeps the values stored so far; any other
        /// failed read nulls the table and returns its code. With no PowerConsumptionPointer
        /// feature, or no sub-features, the result is Failure; after a full pass it is Success.
        /// </summary>
        internal VCPErrorCode FillPowerConsumptionValuesWithErrorCode(ref MonitorInfo monitor)
            {
            var errorCode = VCPErrorCode.Failure;
            try
                {
                int count = 1;
                monitor.PowerConsumptionCollection = new Dictionary<int, double>();
                var feature = monitor?.VCPMasterFeatures?.FirstOrDefault(masterFeature => masterFeature.MasterFeature == VCPMasterFunction.PowerConsumptionPointer)?.SubFeatures;
                if (feature != null)
                    {
                    _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside FillPowerConsumptionValues : Filling Power consumption value  table - " + monitor.UserFriendlyName);
                    foreach (var subFeature in feature)
                        {
                        string wattsHex = "0";
                        string hundredthsHex = "0";
                        // Only OSDOpenError from the pointer write returns here; any other code
                        // from it is replaced by the read's code below.
                        errorCode = MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.PowerConsumptionPointer, subFeature, monitor);
                        if (errorCode == VCPErrorCode.OSDOpenError)
                            {
                            return errorCode;
                            }
                        errorCode = MonitorHelper.Instance.GetVCPFeatureValueWithErrorCode(VCPMasterFunction.PowerConsumption, monitor, out int powerConsumptionValue);
                        if (errorCode == VCPErrorCode.OSDOpenError)
                            {
                            return errorCode;
                            }
                        if(errorCode == VCPErrorCode.Success)
                            {
                            var powerHex = powerConsumptionValue.ToString("X");
                            if (powerHex.Length == 4)
                                {
                                hundredthsHex = powerHex.Substring(2, 2);
                                wattsHex = powerHex.Substring(0, 2);
                                }
                            else if (powerHex.Length == 3)
                                {
                                hundredthsHex = powerHex.Substring(1, 2);
                                wattsHex = powerHex.Substring(0, 1);
                                }
                            else if (powerHex.Length == 2)
                                {
                                hundredthsHex = powerHex.Substring(0, 2);
                                }
                            else if (powerHex.Length == 1)
                                {
                                hundredthsHex = powerHex.Substring(0, 1);
                                }

                            //calculate values 
                            double powerValDec = Math.Truncate((Convert.ToInt32(hundredthsHex, 16) / 100d) * 10d) / 10d;
                            // Example: 0x147 gives watts 1 and fraction 0x47 = 71; 0.71*10
                            // truncates to 7, so the stored value is 1.7.
                            double Powervalue = Convert.ToInt32(wattsHex, 16) + powerValDec;
                            monitor?.PowerConsumptionCollection?.Add(count, Powervalue);
                            _logger.WriteLog(EventLevel.Informational, string.Format("{0} --- {1}", count, Powervalue));
                            count++;
                            }
                        else
                            {
                            // A failed read discards the values gathered so far, unlike the
                            // OSDOpenError returns above.
                            monitor.PowerConsumptionCollection = null;
                            return errorCode;
                            }
                        }
                    }
                }
            catch (Exception ex)
                {
                _logger.LogException("DisplayEnumerator : Inside FillPowerConsumptionValues : Error while reading/filling power conception Collection ", ex);
                }
            // After an exception this is the code of the last VCP call that completed, or Failure
            // if none did.
            return errorCode;
            }
        /// <summary>
        /// Reads four VCP strings in a fixed order: hardware revision, firmware package version,
        /// scaler firmware version and scaler manufacturer values. It stops at the first failure.
        /// FirmwareInfo is replaced first, so after a failure the fields not yet read are left as a
        /// new FirmwareInfo has them.
        /// </summary>
        VCPErrorCode FillFirmwareDetails(ref MonitorInfo monitor)
            {
            monitor.FirmwareInfo = new FirmwareInfo();
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside FillFirmwareDetails : Filling firmware details of " + monitor.UserFriendlyName);
            var returnCode = ReadStringValueofVCPWithErrorCode(VCPMasterFunction.MonitorHwRevision, monitor, out string hwRivision);
            if(returnCode != VCPErrorCode.Success)
                {
                return returnCode;
                }
            monitor.FirmwareInfo.HWRevision = hwRivision;

            // PackageRevision is the firmware key that the capability cache uses.
            returnCode = ReadStringValueofVCPWithErrorCode(VCPMasterFunction.MonitorFWPackageVersion, monitor, out string fwVersion);
            if (returnCode != VCPErrorCode.Success)
                {
                return returnCode;
                }
            monitor.FirmwareInfo.PackageRevision = fwVersion;

            returnCode = ReadStringValueofVCPWithErrorCode(VCPMasterFunction.MonitorFWVersion, monitor, out string scalarFW);
            if (returnCode != VCPErrorCode.Success)
                {
                return returnCode;
                }
            monitor.FirmwareInfo.ScalarFWVersion = scalarFW;

            returnCode = ReadStringValueofVCPWithErrorCode(VCPMasterFunction.ScalerMFRValues, monitor, out string manufacture);
            if (returnCode != VCPErrorCode.Success)
                {
                return returnCode;
                }
            monitor.FirmwareInfo.ScalarManufacture = manufacture;
            return VCPErrorCode.Success;
            }

        /// <summary>
        /// Reads a text value over VCP. For each offset, starting at the read bit for the
        /// function's sub-code, it writes the offset to the VCP code, reads the reply and appends
        /// four characters. Reading stops at a reply holding a zero byte, at a failed read, or
        /// after 256 offsets, and trailing NUL characters are trimmed. Maximum 0x4142 with current
        /// 0x4300 appends A, B, C, NUL and stops, which trims to ABC.
        /// </summary>
        internal string ReadStringValueofVCP(VCPMasterFunction vcpFunction, MonitorInfo monitorInfo)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside ReadStringValueofVCP");
            var ret = string.Empty;
            // Only the VCP code and sub-code are used; the sub-code picks the starting offset
            // through GetReadBitOfSubCode.
            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpFunction, out _, out _, out byte vcpCode, out byte subCode);
            var returnValue = new StringBuilder();
            //Read 256 bits of sub code and logs values for every iteration.
            var readBit = MonitorHelper.Instance.GetReadBitOfSubCode(subCode);
            var subCodeReadCount = readBit;
            // Offsets run from readBit to readBit + 255 inclusive, so at most 256 replies are
            // read.
            for (; subCodeReadCount <= 255 + readBit; subCodeReadCount++)
                {
                var currentControlValue = -1;
                var maximumControlValue = -1;
                var physicalMonitor = IntPtr.Zero;

                WinApi.SetVCPFeature(monitorInfo.MonitorHandle, vcpCode, subCodeReadCount);
                if (WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, vcpCode, ref physicalMonitor, out currentControlValue, out maximumControlValue))
                    {
                    // The four bytes are taken crosswise from the two reply words: maximum high,
                    // maximum low, current high, current low. For maximum 0x4142 and current
                    // 0x4344 this appends "ABCD".
                    var maximumControlValueHighByte = (maximumControlValue & 0xff00) >> 8; // high byte of the maximum value
                    var maximumControlValueLowByte = maximumControlValue & 0xff; // low byte of the maximum value
                    var currentControlValueHighByte = (currentControlValue & 0xff00) >> 8; // high byte of the current value
                    var currentControlValueLowByte = currentControlValue & 0xff; // low byte of the current value

                    returnValue.Append((char)maximumControlValueHighByte);
                    returnValue.Append((char)maximumControlValueLowByte);
                    returnValue.Append((char)currentControlValueHighByte);
                    returnValue.Append((char)currentControlValueLowByte);
                    //If any byte is null character exit the loop
                    if (maximumControlValueHighByte == 0 || maximumControlValueLowByte == 0 || currentControlValueHighByte == 0)
                        {
                        break;
                        }
                    // Together with the check above, any zero byte among the four ends the loop
                    // after all four have been appended.
                    if (currentControlValueLowByte == 0)
                        {
                        break;
                        }
                    }
                else
                    {
                    _logger.WriteLog(EventLevel.Error, "DisplayEnumerator : Inside ReadStringValueofVCP : ReadStringValueofVCP - Reading failed for " + string.Format("the VCP Command:{0} with read bit:{1}", vcpFunction, subCodeReadCount));
                    // A failed read keeps what was gathered so far; failing on the first offset
                    // yields an empty string.
                    break;
                    }
                }
            if (returnValue.Length > 0)
                {
                _logger.WriteLog(EventLevel.Error, "DisplayEnumerator : Inside ReadStringValueofVCP :  ReadStringValueofVCP - Reading Success for " + string.Format("the VCP Command:{0} with read bit:{1} and value is {2}", vcpFunction, subCodeReadCount, returnValue));
                ret = returnValue.ToString();
                }
            return ret.TrimEnd('\0');
            }
        /// <summary>
        /// Uses the same read loop as ReadStringValueofVCP and adds a status. Success needs at
        /// least one reply and a non-empty string after trimming, while a reply whose current value
        /// equals Constants.OSDOpenError returns OSDOpenError; anything else is Failure. A failed
        /// read after good ones still gives Success with the partial text, and a first reply of
        /// four zero bytes gives Failure.
        /// </summary>
        internal VCPErrorCode ReadStringValueofVCPWithErrorCode(VCPMasterFunction vcpFunction, MonitorInfo monitorInfo, out string returnValue)
            {
            _logger.WriteLog(EventLevel.Informational, "DisplayEnumerator : Inside ReadStringValueofVCP");
            returnValue = string.Empty;
            var returnCode = VCPErrorCode.Failure;
            bool vcpFeatureReturned = false;
            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpFunction, out _, out _, out byte vcpCode, out byte subCode);
            var message = new StringBuilder();
            //Read 256 bits of sub code and logs values for every iteration.
            var readBit = MonitorHelper.Instance.GetReadBitOfSubCode(subCode);
            var subCodeReadCount = readBit;
            for (; subCodeReadCount <= 255 + readBit; subCodeReadCount++)
                {
                var currentControlValue = -1;
                var maximumControlValue = -1;
                var read = false;
                var physicalMonitor = IntPtr.Zero;

                WinApi.SetVCPFeature(monitorInfo.MonitorHandle, vcpCode, subCodeReadCount);
                read = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, vcpCode, ref physicalMonitor, out currentControlValue, out maximumControlValue);
                // Checked before the read flag, so a reply carrying that current value ends the
                // read even when the call reported success; returnValue stays empty.
                if (currentControlValue == Constants.OSDOpenError)
                    {
                    return VCPErrorCode.OSDOpenError;
                    }
                if (read)
                    {
                    var maximumControlValueHighByte = (maximumControlValue & 0xff00) >> 8; // high byte of the maximum value
                    var maximumControlValueLowByte = maximumControlValue & 0xff; // low byte of the maximum value
                    var currentControlValueHighByte = (currentControlValue & 0xff00) >> 8; // high byte of the current value
                    var currentControlValueLowByte = currentControlValue & 0xff; // low byte of the current value

                    message.Append((char)maximumControlValueHighByte);
                    message.Append((char)maximumControlValueLowByte);
                    message.Append((char)currentControlValueHighByte);
                    message.Append((char)currentControlValueLowByte);
                    //If any byte is null character exit the loop
                    if (maximumControlValueHighByte == 0 || maximumControlValueLowByte == 0 || currentControlValueHighByte == 0 || currentControlValueLowByte == 0)
                        {
                        vcpFeatureReturned = true;
                        break;
                        }
                    // A full reply with no zero byte moves on to the next offset.
                    vcpFeatureReturned = true;
                    continue;
                    }
                else
                    {
                    _logger.WriteLog(EventLevel.Error, "DisplayEnumerator : Inside ReadStringValueofVCP : ReadStringValueofVCP - Reading failed for " + string.Format("the VCP Command:{0} with read bit:{1}", vcpFunction, subCodeReadCount));
                    if (currentControlValue == Constants.OSDOpenError)
                        {
                        returnCode = VCPErrorCode.OSDOpenError;
                        returnValue = message.ToString().TrimEnd('\0');
                        return returnCode;
                        }
                    else
                        {
                        break;
                        }
                    }
                }
            if (message.Length > 0)
                {
                _logger.WriteLog(EventLevel.Error, "DisplayEnumerator : Inside ReadStringValueofVCP :  ReadStringValueofVCP - Reading Success for " + string.Format("the VCP Command:{0} with read bit:{1} and value is {2}", vcpFunction, subCodeReadCount, message));
                returnValue = message.ToString().TrimEnd('\0');
                }
            else
                {
                returnValue = string.Empty;
                }
            if(vcpFeatureReturned && !string.IsNullOrEmpty(returnValue))
                {
                returnCode = VCPErrorCode.Success;
                }
            return returnCode;
            }
        }
    }
