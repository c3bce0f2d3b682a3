/*
 * Reads, writes and checks support for IT-admin monitor settings on a monitor chosen by serial
 * number. Each Get/Set pair forwards to MonitorHelper's non-continuous VCP calls with one fixed
 * VCPMasterFunction and returns that helper's VCPErrorCode unchanged. The four support checks
 * (speaker, ethernet port, microphone, webcam) look up the MonitorInfo. They then have
 * FillMonitorVcpDetails load its VCP feature list through the DisplayEnumerator when the list is
 * missing or empty. Finally they test whether the list holds the wanted master function. Each
 * feature method writes an informational log line before doing any work.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Utilities;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.MonitorDetails;
using System.Linq;

namespace IXVEVO.ExternalDisplayControl.ITAdministrationFunctions
{
    public class ITAdminHandler : IITAdminHandler
    {
        /// <summary>
        /// Must be set: every feature method writes to it first, so a null logger makes each call
        /// throw before reaching the monitor.
        /// </summary>
        private ILogger _logger = null;
        /// <summary>
        /// Only FillMonitorVcpDetails uses it, to load a monitor's VCP feature list.
        /// </summary>
        private readonly DisplayEnumerator _displayEnumerator;
        /// <summary>
        /// Replaceable helper, but only IsITAdminSpeakerPresent looks up monitors through it. Every
        /// other method calls MonitorHelper.Instance directly, so swapping this property changes
        /// only the speaker check.
        /// </summary>
        public IMonitorHelper MonitorHelperInstance { get; set; }

        public ITAdminHandler(ILogger logger, DisplayEnumerator displayEnumerator)
        {
            _logger = logger;
            _displayEnumerator = displayEnumerator;
            // Starts out as the shared MonitorHelper.Instance that the other methods also use.
            MonitorHelperInstance = MonitorHelper.Instance;
        }

        #region IT Admin Speaker

        /// <summary>
        /// Returns true only if a monitor with this serial number is found and its feature list,
        /// loaded on demand, contains ITAdminSpeakerStatus. An unknown serial, or a list that stays
        /// null or empty, gives false.
        /// </summary>
        public bool IsITAdminSpeakerPresent(string serialNumber)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Start ITAdminHandler : Is IT admin speaker with serial number: " + serialNumber);

            bool monitorFeatureStatus = false;

            if (MonitorHelperInstance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                // The fill result is not used here; a failed load shows up only as the feature
                // being absent.
                FillMonitorVcpDetails(monitorInfo);
                // The ?. turns a null feature list into null, so the comparison yields false
                // instead of throwing.
                monitorFeatureStatus = (monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.ITAdminSpeakerStatus)) != null;
            }

            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"IT admin speaker feature support status = {monitorFeatureStatus}");

            return monitorFeatureStatus;
        }

        /// <summary>
        /// Does not run IsITAdminSpeakerPresent first. vcpSubFunction is whatever the helper's read
        /// of ITAdminSpeakerStatus sets, and its error code is returned as is.
        /// </summary>
        public VCPErrorCode GetITAdminSpeakerStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminSpeakerEnableStatus");

            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminSpeakerStatus, out vcpSubFunction);
        }

        /// <summary>
        /// The setter passes the master function before the serial number, the reverse of the
        /// getter's argument order.
        /// </summary>
        public VCPErrorCode SetITAdminSpeakerStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminSpeakerEnableStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminSpeakerStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region IT Admin Presence Detection

        /// <summary>
        /// This class has no support check for presence detection, so the returned VCPErrorCode is
        /// the only status of the read.
        /// </summary>
        public VCPErrorCode GetITAdminPresenceDetectionStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminPresenceDetectionStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminPresenceDetection, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminPresenceDetectionStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminPresenceDetectionStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminPresenceDetection, serialNumber, vcpSubFunction);
        }
        #endregion

        #region ITAdmin Ethernet port

        /// <summary>
        /// Same lookup-then-fill flow as IsITAdminSpeakerPresent, but it goes through
        /// MonitorHelper.Instance and tests for ITAdminEthernetPortStatus.
        /// </summary>
        public bool GetEthernetPortSupportStatus(string serialNumber)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Start ITAdminHandler : Is IT admin ethernet port with serial number: " + serialNumber);

            bool featureStatus = false;

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                FillMonitorVcpDetails(monitorInfo);
                featureStatus = (monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.ITAdminEthernetPortStatus)) != null;
            }

            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"IT admin ethernet port feature support status = {featureStatus}");

            return featureStatus;
        }

        /// <summary>
        /// Independent of GetEthernetPortSupportStatus; the read is sent even if that check would
        /// report false.
        /// </summary>
        public VCPErrorCode GetITAdminEthernetPortStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminEthernetPortStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminEthernetPortStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminEthernetPortStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminEthernetPortStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminEthernetPortStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region IT Admin USB Hub Menu

        /// <summary>
        /// USB hub menu, device bridge file transfer, DDC/CI menu and audio menu have only Get/Set
        /// pairs here. Each pair is bound to its own VCPMasterFunction and has no support check.
        /// </summary>
        public VCPErrorCode GetITAdminUSBHubMenuStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminUSBHubMenuStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminUSBHubMenuStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminUSBHubMenuStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminUSBHubMenuStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminUSBHubMenuStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region ITAdmin Device Bridge File Transfer Menu Status

        public VCPErrorCode GetITAdminDeviceBridgeFileTransferStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminDeviceBridgeFileTransferStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminDeviceBridgeFileTransferStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminDeviceBridgeFileTransferStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminDeviceBridgeFileTransferStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region IT Admin DDCCI Menu

        public VCPErrorCode GetITAdminDDCCIMenuStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminDDCCIMenuStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminDDCCIMenuStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminDDCCIMenuStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminDDCCIMenuStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminDDCCIMenuStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region ITAdmin Microphone

        /// <summary>
        /// Same flow as the ethernet port check, testing for ITAdminMicrophoneStatus.
        /// </summary>
        public bool GetMicrophoneSupportStatus(string serialNumber)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Start ITAdminHandler : Is IT admin microphone with serial number: " + serialNumber);

            bool featureStatus = false;

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                FillMonitorVcpDetails(monitorInfo);
                featureStatus = (monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.ITAdminMicrophoneStatus)) != null;
            }

            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"IT admin microphone feature support status = {featureStatus}");

            return featureStatus;
        }

        /// <summary>
        /// Reads ITAdminMicrophoneStatus without consulting GetMicrophoneSupportStatus.
        /// </summary>
        public VCPErrorCode GetITAdminMicrophoneStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminMicrophoneStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminMicrophoneStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminMicrophoneStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminMicrophoneStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminMicrophoneStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region IT Admin Audio Menu

        public VCPErrorCode GetITAdminAudioMenuStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetAdminAudioMenuStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminAudioMenuStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminAudioMenuStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminAudioMenuStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminAudioMenuStatus, serialNumber, vcpSubFunction);
        }
        #endregion

        #region IT Admin Webcam

        /// <summary>
        /// Same flow as the other support checks, testing for ITAdminWebCamStatus. It shares the
        /// fill step, so a list loaded by any earlier check is reused.
        /// </summary>
        public bool GetWebcamSupportStatus(string serialNumber)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Start ITAdminHandler : Is IT admin webcam with serial number: " + serialNumber);

            bool featureStatus = false;

            if (MonitorHelper.Instance.GetMonitorInfo(serialNumber, out MonitorInfo monitorInfo))
            {
                FillMonitorVcpDetails(monitorInfo);
                featureStatus = (monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == VCPMasterFunction.ITAdminWebCamStatus)) != null;
            }

            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, $"IT admin webcam feature support status = {featureStatus}");

            return featureStatus;
        }

        /// <summary>
        /// Reads ITAdminWebCamStatus through the shared helper without a prior support check.
        /// </summary>
        public VCPErrorCode GetITAdminWebCamStatus(string serialNumber, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : GetITAdminWebCamStatus");
            return MonitorHelper.Instance.GetNonContinuousVCPFeatureWithErrorCode(serialNumber, VCPMasterFunction.ITAdminWebCamStatus, out vcpSubFunction);
        }

        public VCPErrorCode SetITAdminWebCamStatus(string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(System.Diagnostics.Tracing.EventLevel.Informational, "Inside ITAdminHandler : SetAdminWebCamStatus");
            return MonitorHelper.Instance.SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction.ITAdminWebCamStatus, serialNumber, vcpSubFunction);
        }
        #endregion


        #region Common Private Methods

        /// <summary>
        /// Loads VCP features only when the list is null or empty, so a monitor whose features were
        /// already read is not queried again and Success is returned at once. monitorInfo is passed
        /// by ref only to this parameter. If the enumerator assigns a new object to it, the
        /// caller's reference does not change; callers see the result only through changes to the
        /// same MonitorInfo object.
        /// </summary>
        public VCPErrorCode FillMonitorVcpDetails(MonitorInfo monitorInfo)
        {
            // When monitorInfo itself is null, the first test is already true. The Count access is
            // then short-circuited, and the enumerator receives a null reference.
            if(monitorInfo?.VCPMasterFeatures == null || monitorInfo?.VCPMasterFeatures.Count==0)
            {
                // The enumerator's result is cast to VCPErrorCode and returned.
                return (VCPErrorCode)_displayEnumerator?.FillVCPBasedDetails(ref monitorInfo);
            }
            return VCPErrorCode.Success;
        }
        #endregion

    }
}
