/*
 * Watches selected continuous VCP values on one monitor and reports which ones changed.
 * StartOSDAutoSync registers MasterValueChanged with MonitorHelper and seeds osdValueCollection
 * with every feature it can read. It then starts a thread that only creates a timer, and on each
 * tick SendOsdSyncValue re-reads the seeded features and raises OSDValueChanged with those whose
 * value differs from the cached one. Values pushed through MasterValueChanged update the cache
 * first, so a later tick does not report them again, and the cache is emptied only by the next
 * start.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading;
using System.Timers;

namespace IXVEVO.ExternalDisplayControl.Model
{
    public class OSDAutoSyncHandler : IOSDAutoSyncHandler
    {
        private ILogger _logger;
        private Thread osdSyncThread;
        private Dictionary<VCPMasterFunction, int> osdValueCollection;
        /// <summary>
        /// Static, so one timer is shared by all instances.
        /// </summary>
        private static System.Timers.Timer osdSyncTimer;
        private readonly object valueChangeLock = new object();
        private string SerialNumber = string.Empty;
        private  object syncLock = new object();
        public delegate void OSDSyncEventHandler(List<VCPMasterFunction> functions);
        public event OSDSyncEventHandler OSDValueChanged;

        public OSDAutoSyncHandler(ILogger logger)
        {
            this._logger = logger;
            this.osdValueCollection = new Dictionary<VCPMasterFunction, int>();
        }

        /// <summary>
        /// Features whose value cannot be read stay out of the cache and are never polled. A
        /// duplicate feature in the list makes Dictionary.Add throw, which the catch logs, and the
        /// sync thread is then not started. A null list starts polling with nothing to check.
        /// </summary>
        public void StartOSDAutoSync(string serialNumber, List<VCPMasterFunction> vcpMasterFunctions)
        {
            try
            {
                SerialNumber = serialNumber;
                MonitorHelper.Instance.RegisterValueChangeNotification(SerialNumber, MasterValueChanged);

                osdValueCollection.Clear();

                vcpMasterFunctions?.ForEach(feature =>
                {
                    int value = -1;
                    MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, feature, out value);
                    // Read from monitor once again if the value returned is '-1'
                    if (value == -1)
                    {
                        Thread.Sleep(300);
                        MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, feature, out value);
                    }
                    // Both -1 and Constants.OSDOpenError count as failed reads, and either one
                    // after the retry keeps the feature out of the cache.
                    if (value != Constants.OSDOpenError && value != -1)
                    {
                        osdValueCollection.Add(feature, value);
                    }
                });
                osdSyncThread = new Thread(() => SyncOsd(serialNumber));
                osdSyncThread.Start();
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Method to fill the osdValueCollection in case of External control
        /// </summary>
        private void MasterValueChanged(VCPMasterFunction function, int value)
        {
            try
            {
                // Ignored after StopOSDAutoSync clears SerialNumber, and ignored for features not
                // seeded at start, so this never adds keys to the cache.
                if (!string.IsNullOrEmpty(SerialNumber) && osdValueCollection.ContainsKey(function))
                {
                    osdValueCollection[function] = value;
                    _logger.WriteLog(EventLevel.Informational, $"MasterValueChanged: osdValueCollection filled with {function} Value: {value}");
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }

        /// <summary>
        /// Syncs the osd.
        /// </summary>
        private void SyncOsd(string serialNumber)
        {
            // Stops whichever timer an earlier start created, in this instance or another, before
            // replacing it.
            if (osdSyncTimer != null)
            {
                osdSyncTimer.Stop();
            }
            osdSyncTimer = new System.Timers.Timer(Constants.OSDSYNCTIMER);
            // Elapsed runs on a thread-pool thread, so OSDValueChanged handlers are called off the
            // UI thread.
            osdSyncTimer.Elapsed += (sender, e) => SendOsdSyncValue(serialNumber);
            osdSyncTimer.Enabled = true;
            osdSyncTimer.Start();
        }

        /// <summary>
        /// Method to Sync OSD values
        /// </summary>
        private void SendOsdSyncValue(string serialNumber)
        {
            try
            {
                    List<VCPMasterFunction> vcpMasterFeatures = new List<VCPMasterFunction>();
                    // Iterates over a snapshot so that updating values inside the loop does not
                    // disturb the enumeration. Example: the cache holds 50 for a feature and the
                    // tick reads 60, so the cache becomes 60 and the feature is reported once; a
                    // later read of 60 reports nothing, and a failed read keeps 60.
                    foreach (var item in osdValueCollection.ToArray())
                    {
                        int value = -1;
                        MonitorHelper.Instance.GetContinuousVCPFeatureValue(serialNumber, item.Key, out value);
                        if (value != Constants.OSDOpenError && value != -1)
                        {
                            if (osdValueCollection[item.Key] != value)
                            {
                                int previousValue = osdValueCollection[item.Key];
                                osdValueCollection[item.Key] = value;
                                _logger.WriteLog(EventLevel.Informational, $"SendOsdSyncValue: osdValueCollection filled with {item.Key} Prev Value:{previousValue}, Current Value: {value}");
                                vcpMasterFeatures.Add(item.Key);
                            }
                        }
                        
                    }
                    if (vcpMasterFeatures.Count > 0)
                    {
                        OSDValueChanged?.Invoke(vcpMasterFeatures);
                    }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
        }
        public void StopOSDAutoSync()
        {
            _logger.WriteLog(EventLevel.Informational, "Inside OSDAutoSyncHandler : StopOSDAutoSync");
            try
            {
                osdSyncTimer?.Stop();
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }
            SerialNumber = string.Empty;
            // Registers again with an empty serial number, and MasterValueChanged also ignores
            // calls while SerialNumber is empty.
            MonitorHelper.Instance.RegisterValueChangeNotification(SerialNumber, MasterValueChanged);
        }
    }
}
