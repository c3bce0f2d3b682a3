/*
 * Downloads a catalog file and the simulated-device files it lists from a base location, parses
 * each as XML and builds a SimulatedDevice, reporting progress through a status value.
 * StartDownloadSimulatedDeviceFile runs the work on a BackgroundWorker. The worker first blocks on
 * the catalog download, then on parallel downloads of the device files the catalog lists, then
 * filters the results by validity. Byte downloads record failures by writing the status field
 * directly, which does not notify. The worker reads that field to choose its result, and the
 * completion handler assigns the result through the property, which publishes it to
 * CalibrationStatusNotifier.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.SimDeviceConfig;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Helper;
using System;
using System.ComponentModel;
using System.Diagnostics.Tracing;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace IXVEVO.ExternalDisplayControl.ColorCalibration.Common
{
    public class SimDeviceDownloadHandler : IDisposable
    {
        private readonly ILogger logger;
        /// <summary>
        /// Backing field for DownloadStatus. Download helpers write it directly from worker
        /// threads, so those error values are not announced until the completion handler sets the
        /// property.
        /// </summary>
        private DownloadStatus downloadStatus;

        /// <summary>
        /// Created for each run by StartDownloadSimulatedDeviceFile and cleared in the completion
        /// handler; OnDownloadProgressChanged reads it to cancel a busy run.
        /// </summary>
        private BackgroundWorker backgroundWorker;

        public SimDeviceDownloadHandler()
        {
            logger = CalibrationLogger.Instance.Logger;
            downloadStatus = DownloadStatus.None;
        }
        /// <summary>
        /// File names are appended to this by plain concatenation, so it must end with a separator:
        /// a Path ending in "/sim/" yields ".../sim/devices.cat".
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Setting this property, unlike writing the field, pushes the new value to
        /// CalibrationStatusNotifier.
        /// </summary>
        public DownloadStatus DownloadStatus
        {
            get { return downloadStatus; }
            private set
            {
                downloadStatus = value;
                FireDownloadStatucChange();
            }
        }

        /// <summary>
        /// Null while a run is in progress, and after a run that produced no valid device; it is
        /// set from the worker thread.
        /// </summary>
        public SimulatedDevice SimulatedDevice { get; private set; }

        /// <summary>
        /// Publishes Started and clears the previous result before the worker starts, so observers
        /// never pair an old device list with a new run.
        /// </summary>
        public void StartDownloadSimulatedDeviceFile()
        {
            DownloadStatus = DownloadStatus.Started;
            SimulatedDevice = null;
            backgroundWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
            backgroundWorker.DoWork += DownloadSimulatedDeviceFilesAsync;
            backgroundWorker.RunWorkerCompleted += DownloadSimulatedDeviceCompleted;
            backgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread and blocks on each async step in turn, because the parsed
        /// catalog is what supplies the device file list. e.Result carries the final status to
        /// DownloadSimulatedDeviceCompleted.
        /// </summary>
        private void DownloadSimulatedDeviceFilesAsync(object sender, DoWorkEventArgs e)
        {
            if (CheckForInternetConnection())
            {
                try
                {
                    Task<CatDevicesConfig> downloadDeviceConfig = Task.Run(async () => await DownloadCatDeviceConfigAsync().ConfigureAwait(false));
                    CatDevicesConfig deviceConfig = downloadDeviceConfig.Result;
                    Task<System.Collections.Generic.Dictionary<string, Simulation>> downloadSimTask = Task.Run(async () => await DownloadSimulatedDevicesAsync(deviceConfig).ConfigureAwait(false));
                    System.Collections.Generic.Dictionary<string, Simulation> simDevices = downloadSimTask.Result;
                    // The field is Started for this run, so only an error written by
                    // DownloaddataAsync during either step lands in the else branch. One failed
                    // file marks the whole run: with three listed files and one throwing, the
                    // field becomes UpdateError and SimulatedDevice stays null although two files
                    // parsed.
                    if (DownloadStatus != DownloadStatus.NetworkError && DownloadStatus != DownloadStatus.UpdateError)
                    {
                        SimulatedDevice = GetSimulatedDevicesConfig(simDevices);
                        // Failed means the downloads finished without error but no entry passed
                        // IsValid, or no entry was collected at all.
                        e.Result = SimulatedDevice == null ? DownloadStatus.Failed : DownloadStatus.Completed;
                    }
                    else
                    {
                        e.Result = DownloadStatus.UpdateError;
                    }
                }
                catch (WebException exception)
                {
                    e.Result = DownloadStatus.UpdateError;
                    logger.LogException(exception);
                }
                catch (OperationCanceledException exception)
                {
                    e.Result = DownloadStatus.NetworkError;
                    logger.LogException(exception);
                }
                catch (Exception exception)
                {
                    logger.LogException(exception);
                }
            }
            else
            {
                // The first probe of the catalog location failed, so nothing is downloaded.
                e.Result = DownloadStatus.NetworkError;
            }
        }

        private void DownloadSimulatedDeviceCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // On cancellation no result is read; the current status is kept unless it is still
                // None, which becomes UpdateError.
                DownloadStatus = DownloadStatus == DownloadStatus.None ? DownloadStatus.UpdateError : DownloadStatus;
            }
            else
            {
                // Unboxes the status chosen in DoWork and publishes it through the property.
                DownloadStatus = (DownloadStatus)e.Result;
            }
            // With the reference cleared, OnDownloadProgressChanged finds no busy worker and
            // Dispose has nothing to release.
            backgroundWorker = null;
        }

        /// <summary>
        /// Keeps only entries whose IsValid() is true and turns each into a Device named by its
        /// dictionary key. It returns null rather than an empty SimulatedDevice when nothing is
        /// valid: from three entries with none valid, the caller reports Failed. If an exception
        /// occurs partway, the exception is logged and whatever was built so far is returned.
        /// </summary>
        private static SimulatedDevice GetSimulatedDevicesConfig(System.Collections.Generic.Dictionary<string, Simulation> simDevices)
        {
            SimulatedDevice simulatedDevice = null;
            var validSimDevices = new System.Collections.Generic.Dictionary<string, Simulation>();
            try
            {
                if (simDevices?.Count > 0)
                {
                    foreach (var item in simDevices)
                    {
                        if (item.Value.IsValid())
                        {
                            validSimDevices.Add(item.Key, item.Value);
                        }
                    }
                }
                if (validSimDevices?.Count > 0)
                {
                    simulatedDevice = new SimulatedDevice();
                    foreach (var item in validSimDevices)
                    {
                        Device device = new Device()
                        {
                            Name = item.Key,
                            SetLinearSection = item.Value.SetLinearSection,
                            SimulationInfo = item.Value.SimulationInfo,
                        };
                        simulatedDevice.Devices.Add(device);
                    }
                }
                return simulatedDevice;
            }
            catch (Exception exception)
            {
                CalibrationLogger.Instance.Logger.LogException(exception);
                return simulatedDevice;
            }
        }

        /// <summary>
        /// Reports the location as reachable only if a GET for devices.cat returns a success
        /// status. Only the headers are awaited, and the call blocks the current thread. Any
        /// exception, including a timeout, is logged and returns false.
        /// </summary>
        private bool CheckForInternetConnection()
        {
            try
            {
                using (HttpClient tmp_client = new HttpClient())
                using (HttpResponseMessage tmp_resp = tmp_client.GetAsync(Path + "devices.cat", HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                {
                    return tmp_resp.IsSuccessStatusCode;
                }
            }
            catch (HttpRequestException exception)
            {
                logger.LogException(exception);
                return false;
            }
            catch (TaskCanceledException exception)
            {
                logger.LogException(exception);
                return false;
            }
            catch (Exception exception)
            {
                logger.LogException(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns the full response body, or null when the probe fails or any step throws.
        /// Failures set the status field without notification: cancellation and HttpClient timeouts
        /// are OperationCanceledException and give NetworkError, while a non-success status
        /// rejected by EnsureSuccessStatusCode, or any other error, gives UpdateError.
        /// </summary>
        private async Task<byte[]> DownloaddataAsync(string url, CancellationToken token = default)
        {
            byte[] data = null;
            if (!CheckForInternetConnection())
            {
                return null;
            }
            using (HttpClient _httpClient = new HttpClient())
            {
                try
                {
                    using (HttpResponseMessage response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
                    {
                        response.EnsureSuccessStatusCode();
                        long? rm_content_length = response.Content.Headers.ContentLength;

                        Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);

                        MemoryStream ms = new MemoryStream();

                        // Reads the body in 81920-byte chunks, and each chunk triggers a probe
                        // request: a 200,000-byte file is read in three chunks and so causes three
                        // extra probes.
                        byte[] buffer = new byte[81920];
                        int bytes_read = 0;

                        while ((bytes_read = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                        {
                            OnDownloadProgressChanged(token);
                            await ms.WriteAsync(buffer, 0, bytes_read, token).ConfigureAwait(false);
                        }
                        data = ms.ToArray();
                    }
                }
                catch (WebException exception)
                {
                    downloadStatus = DownloadStatus.UpdateError;
                    logger.LogException(exception);
                }
                catch (OperationCanceledException exception)
                {
                    downloadStatus = DownloadStatus.NetworkError;
                    logger.LogException(exception);
                }
                catch (Exception exception)
                {
                    downloadStatus = DownloadStatus.UpdateError;
                    logger.LogException(exception);
                }
            }

            return data;
        }

        /// <summary>
        /// Called once per chunk. When the token is cancelled or the probe fails, it calls
        /// CancelAsync on a busy worker; the read loop that called it keeps going either way.
        /// </summary>
        private void OnDownloadProgressChanged(CancellationToken cts)
        {
            if (cts.IsCancellationRequested || !CheckForInternetConnection())
            {
                logger.WriteLog(EventLevel.Informational, "Network connection lost, canceled download.");
                if (backgroundWorker?.IsBusy == true)
                {
                    backgroundWorker?.CancelAsync();
                    logger.WriteLog(EventLevel.Informational, "Network connection lost, canceled background worker.");
                }
            }
        }

        /// <summary>
        /// Fetches devices.cat and deserializes it into CatDevicesConfig. It returns null when no
        /// bytes arrive or the XML does not match, because XmlSerializer wraps parse errors in
        /// InvalidOperationException, which is logged here.
        /// </summary>
        private async Task<CatDevicesConfig> DownloadCatDeviceConfigAsync()
        {
            logger.WriteLog(EventLevel.Informational, "Downloading Devices.cat file from FTP.");
            CatDevicesConfig catDevicesConfig = null;
            MemoryStream ms = null;
            XmlReader reader = null;
            try
            {
                string getDevicesConfigURI = Path + "devices.cat";
                byte[] deviceCatBytes = await DownloaddataAsync(getDevicesConfigURI).ConfigureAwait(false);
                if (deviceCatBytes != null)
                {
                    ms = new MemoryStream(deviceCatBytes);
                    using (var streamReader = new StreamReader(ms))
                    {
                        XmlSerializer catDeviceSerializer = new XmlSerializer(typeof(CatDevicesConfig));
                        // With XmlResolver set to null, no external documents or entities are
                        // fetched while parsing.
                        reader = XmlReader.Create(streamReader, new XmlReaderSettings() { XmlResolver = null });
                        catDevicesConfig = (CatDevicesConfig)catDeviceSerializer.Deserialize(reader);
                    }
                }
                if (catDevicesConfig != null)
                {
                    logger.WriteLog(EventLevel.Informational, "Downloaded Devices.cat file from FTP.");
                }
                else
                {
                    logger.WriteLog(EventLevel.Informational, "Failed to download Devices.cat file from FTP.");
                }
            }
            catch (InvalidOperationException exception)
            {
                logger.LogException(exception);
            }
            catch (ArgumentNullException exception)
            {
                logger.LogException(exception);
            }
            catch (Exception exception)
            {
                logger.LogException(exception);
            }
            finally
            {
                ms?.Dispose();
                reader?.Dispose();
            }
            return catDevicesConfig;
        }

        /// <summary>
        /// Uses the same download-and-deserialize sequence as the catalog, for one Simulation file.
        /// Any failure is logged and yields null, and the caller then rejects that entry.
        /// </summary>
        private async Task<Simulation> DownloadSimulationAsync(string url)
        {
            Simulation simulation = null;
            MemoryStream ms = null;
            XmlReader reader = null;
            try
            {
                var data = await DownloaddataAsync(url).ConfigureAwait(false);
                if (data != null)
                {
                    logger.WriteLog(EventLevel.Informational, $"Downloaded SimulationDevice information of {url}.");
                    ms = new MemoryStream(data);
                    using (var streamReader = new StreamReader(ms))
                    {
                        XmlSerializer catDeviceSerializer = new XmlSerializer(typeof(Simulation));
                        reader = XmlReader.Create(streamReader, new XmlReaderSettings() { XmlResolver = null });
                        simulation = (Simulation)catDeviceSerializer.Deserialize(reader);
                    }
                }
            }
            catch (InvalidOperationException exception)
            {
                logger.LogException(exception);
            }
            catch (ArgumentNullException exception)
            {
                logger.LogException(exception);
            }
            catch (Exception exception)
            {
                logger.LogException(exception);
            }
            finally
            {
                ms?.Dispose();
                reader?.Dispose();
            }
            return simulation;
        }

        /// <summary>
        /// Starts one DownloadSimulationAsync per catalog entry at once and waits for all of them.
        /// WhenAll keeps catalog order, so when two files share a SimulationInfo.Name.UI, the
        /// earlier entry is kept and the later one is logged. Null results and empty names are
        /// logged and skipped, and a null catalog gives an empty dictionary.
        /// </summary>
        private async Task<System.Collections.Generic.Dictionary<string, Simulation>> DownloadSimulatedDevicesAsync(CatDevicesConfig catDevicesConfig)
        {
            var simdevices = new System.Collections.Generic.Dictionary<string, Simulation>();
            try
            {
                if (catDevicesConfig != null)
                {
                    var downloadSimTask = new System.Collections.Generic.List<Task<Simulation>>();
                    catDevicesConfig?.Devices?.ForEach(device =>
                    {
                        var url = Path + device?.File;
                        downloadSimTask.Add(DownloadSimulationAsync(url));
                    });

                    var simDevices = await Task.WhenAll(downloadSimTask).ConfigureAwait(false);
                    foreach (var device in simDevices)
                    {
                        if (!string.IsNullOrEmpty(device?.SimulationInfo?.Name?.UI))
                        {
                            if (!simdevices.ContainsKey(device?.SimulationInfo?.Name.UI))
                            {
                                simdevices.Add(device?.SimulationInfo?.Name?.UI, device);
                            }
                            else
                            {
                                logger.WriteLog(EventLevel.Error, $"A device with {device?.SimulationInfo?.Name?.UI} is already downloaded.");
                            }
                        }
                        else
                        {
                            logger.WriteLog(EventLevel.Error, "Invalid name for Simulated device");
                        }
                    }
                }
            }
            catch (ArgumentException exception)
            {
                logger.LogException(exception);
            }
            catch (Exception exception)
            {
                logger.LogException(exception);
            }
            return simdevices;
        }

        /// <summary>
        /// Called from the DownloadStatus setter, so the notifier receives the value just assigned.
        /// </summary>
        private void FireDownloadStatucChange()
        {
            CalibrationStatusNotifier.Instance.UpdateSimDeviceDownloadStatus(DownloadStatus);
        }

        /// <summary>
        /// Only the worker is released, and the disposing flag is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            backgroundWorker?.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
