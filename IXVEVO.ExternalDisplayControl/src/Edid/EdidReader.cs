/*
 * Reads raw EDID blocks through the Windows WMI class WmiMonitorDescriptorMethods for the display
 * whose WMI instance path contains a given identifier. ReadEdidInfo fetches block 0 and wraps it,
 * together with the instance path and its Active value, in a WmiDisplayData.
 * ReadPrefResolution4kMnitors fetches block 2 through ReadEdidDetails and scans it for a flagged
 * 20-byte record, from which it builds a "W X H" string. Errors are logged rather than thrown, so
 * callers receive null or an empty string instead.
 */
using System;
using System.Linq;
using System.Management;
using System.Diagnostics.Tracing;

using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.Model;

namespace IXVEVO.ExternalDisplayControl.Edid
{
    public class EdidReader
    {
        public readonly ILogger _logger;
        public EdidReader(ILogger _logger)
        {
            this._logger = _logger;
        }

        /// <summary>
        /// The MonitorInfo provides information stored in the display's EDID.
        /// </summary>
        /// <param name="uid">Display uid</param>
        /// <returns>Wmi display information</returns>
        internal WmiDisplayData ReadEdidInfo(string displayUid)
        {
            // Stays null unless a matching instance returns a block, so null covers no match, a
            // WMI failure and empty method output.
            WmiDisplayData wmiDisplayData = null;
            try
            {
                ///get the byte array of edid block from monitor
                ManagementClass wmiMonitorDescriptorMethodClass =
                    new ManagementClass("\\\\" + Environment.MachineName + "\\root\\wmi:WmiMonitorDescriptorMethods");

                ManagementObjectCollection wmiMonitorDescriptorMethodObjects = null;
                try
                {
                    // Enumeration failures are logged and leave the collection null, which skips
                    // the loop and returns null.
                    wmiMonitorDescriptorMethodObjects = wmiMonitorDescriptorMethodClass.GetInstances();
                }
                catch (Exception ex)  // Intermittent Win32 error 
                {
                    _logger.LogException(ex);
                }

                if (wmiMonitorDescriptorMethodObjects != null)
                {
                    // Loop through returned all method objects.
                    foreach (ManagementObject queryObj in wmiMonitorDescriptorMethodObjects)
                    {
                        /* get the edid of a specific monitor*/
                        ManagementBaseObject getEdidMethodParams =
                            queryObj.GetMethodParameters("WmiGetMonitorRawEEdidV1Block");//method name
                        // Block 0 is requested here; the method parameters are built for each
                        // instance before its path is tested.
                        getEdidMethodParams["BlockId"] = 0;//set parameter 

                        string wmiMonitorId = queryObj.Path.ToString();
                        // Substring test, ordinal and case-sensitive, against the full WMI path.
                        // The first instance that matches ends the search.
                        if (wmiMonitorId.Contains(displayUid))
                        {
                            ManagementBaseObject mboEdid =
                                     queryObj.InvokeMethod(
                                           "WmiGetMonitorRawEEdidV1Block", getEdidMethodParams, null);

                            // A null result from the matching instance stops the search; later
                            // instances are not tried, and null is returned.
                            if (mboEdid == null)
                                break;

                            byte[] byRawEdidBlock = (byte[])mboEdid["BlockContent"];
                            if (byRawEdidBlock == null)
                                break;

                            // Active is kept as its string form, or null when the property is
                            // missing.
                            string isWmiMonitorActive = queryObj["Active"]?.ToString();
                            byte[] edidData = byRawEdidBlock;

                            wmiDisplayData = new WmiDisplayData(wmiMonitorId, isWmiMonitorActive, edidData);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
            }

            return wmiDisplayData;
        }

        /// <summary>
        /// Read Edid details
        /// </summary>
        /// <param name="wmiDisplayData"></param>
        /// <param name="uid"></param>
        /// <param name="EdidBlockId">edid block Id</param>
        /// <returns>true/false</returns>
        private bool ReadEdidDetails(out WmiDisplayData wmiDisplayData,
                                                string uid, int EdidBlockId)
        {
            // Stays true unless an exception is thrown, so a true result with a null
            // wmiDisplayData means no instance matched or none returned data.
            bool isSuccess = true;
            wmiDisplayData = null;

            try
            {
                ///get the byte array of edid block from monitor
                ManagementClass wmiMonitorDescriptorMethodClass = new ManagementClass(
                                    $"\\\\{Environment.MachineName}\\root\\wmi:WmiMonitorDescriptorMethods");
                // The loop does not break on a match, so if several instance paths contain uid,
                // the data from the last one that returned a block is kept.
                foreach (ManagementObject queryObj in wmiMonitorDescriptorMethodClass.GetInstances())
                {
                    if (queryObj != null)
                    {
                        /* get the edid of a specific monitor*/
                        string wmiMonitorId = queryObj.Path.ToString();
                        if (wmiMonitorId.Contains(uid))
                        {
                            ManagementBaseObject getEdidMethodParams = queryObj.GetMethodParameters("WmiGetMonitorRawEEdidV1Block");//method name
                            // The caller chooses which EDID block to read;
                            // ReadPrefResolution4kMnitors asks for block 2.
                            getEdidMethodParams["BlockId"] = EdidBlockId;//set parameter 
                            ManagementBaseObject mboEdid = queryObj.InvokeMethod("WmiGetMonitorRawEEdidV1Block", getEdidMethodParams, null);

                            if (mboEdid != null)
                            {
                                byte[] byRawEdidBlock = (byte[])mboEdid["BlockContent"];
                                if (byRawEdidBlock != null)
                                {
                                    string isWmiMonitorActive = queryObj["Active"]?.ToString();
                                    byte[] edidData = byRawEdidBlock;
                                    wmiDisplayData = new WmiDisplayData(wmiMonitorId, isWmiMonitorActive, edidData);
                                    isSuccess = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception clears the success flag. Whatever wmiDisplayData held before the
                // exception is still returned through the out parameter.
                isSuccess = false;
                _logger.LogException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Get a preferrd resolution supported by na4k monitors
        /// </summary>
        /// <param name="monitorUid">MonitorUid</param>
        /// <returns>4k resolution</returns>
        internal string ReadPrefResolution4kMnitors(string monitorUid)
        {
            string prefferedResolution = string.Empty;

            if (ReadEdidDetails(out WmiDisplayData wmiDisplayData, monitorUid, 2))
            {
                if (wmiDisplayData?.EdidBlockData != null)
                {
                    // Byte 7 divided by 20 gives the number of complete 20-byte records; integer
                    // division drops any remainder, so 40 gives 2 records and 39 gives 1.
                    int numExts = (wmiDisplayData.EdidBlockData[0x07] / 20);
                    for (int i = 0; i < numExts; i++)
                    {
                        // Records start at byte 8 and follow each other every 20 bytes, for
                        // example at 8, 28 and 48.
                        int byteblock = 0x08 + (i * 20);        // Detailed Timing Descriptors
                        int ExtByte126IndexNew = byteblock + 0x03;
                        // Only a record whose byte at offset 3 has bit 7 set is used, and the
                        // first such record wins.
                        if (((wmiDisplayData.EdidBlockData[ExtByte126IndexNew] >> 0x07) & 0x01) == 0x01)
                        {
                            // The width and height are stored little-endian at offsets 4–5 and
                            // 12–13 as value minus one. Bytes FF 0E give 0x0EFF = 3839, so the
                            // width is 3840; 6F 08 gives 2159, so the height is 2160.
                            int horActiveValue = (wmiDisplayData.EdidBlockData[byteblock + 0x05] << 8) | wmiDisplayData.EdidBlockData[byteblock + 0x04];
                            int horActive = horActiveValue + 1;
                            int verActiveValue = (wmiDisplayData.EdidBlockData[byteblock + 0x0D] << 8) | wmiDisplayData.EdidBlockData[byteblock + 0x0C];
                            int verActive = verActiveValue + 1;
                            // Produces a string such as "3840 X 2160", with spaces around an
                            // uppercase X.
                            prefferedResolution = $"{horActive} X {verActive}";
                            return prefferedResolution;
                        }
                    }
                }
            }
            return prefferedResolution;
        }
    }
}
