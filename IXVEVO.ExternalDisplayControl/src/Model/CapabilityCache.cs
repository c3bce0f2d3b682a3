/*
 * Holds a per-monitor cache of capability strings in a shape Newtonsoft.Json can save and reload:
 * a CapabilityCache lists monitors by serial number and firmware version, and each monitor lists
 * one capability string per input source. The parameterless constructors are the ones the
 * serializer uses, and they start any list as empty.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Model
{
    internal class CapabilityCache
    {
        /// <summary>
        /// JsonProperty lets the serializer read and write this internal property, which it would
        /// otherwise skip.
        /// </summary>
        [JsonProperty]
        internal List<MonitorCacheDetails> MonitorCacheList { get; set; }

        internal CapabilityCache(
            List<MonitorCacheDetails> monitorCacheList
            )
        {
            MonitorCacheList = monitorCacheList;
        }

        [JsonConstructorAttribute]
        internal CapabilityCache()
        {
            MonitorCacheList = new List<MonitorCacheDetails>();
        }
    }

    internal class MonitorCacheDetails
    {
        [JsonProperty]
        internal string SerialNumber { get; set; }

        [JsonProperty]
        internal string FWVersion { get; set; }

        [JsonProperty]
        internal List<InputCacheDetails> InputCacheList { get; set; }

        internal MonitorCacheDetails(
            string serialNumber,
            string fWVersion,
            List<InputCacheDetails> inputCacheList
            )
        {
            SerialNumber = serialNumber;
            FWVersion = fWVersion;
            InputCacheList = inputCacheList;
        }

        [JsonConstructorAttribute]
        internal MonitorCacheDetails()
        {
            InputCacheList = new List<InputCacheDetails>();
        }
    }

    internal class InputCacheDetails
    {
        [JsonProperty]
        internal VCPSubFunction InputSource { get; set; }

        [JsonProperty]
        internal string CapabilityString { get; set; }

        internal InputCacheDetails(
            VCPSubFunction inputSource,
            string capabilityString
            )
        {
            InputSource = inputSource;
            CapabilityString = capabilityString;
        }

        /// <summary>
        /// Nothing is set here, so fields missing from the JSON stay null and InputSource keeps its
        /// enum default.
        /// </summary>
        [JsonConstructorAttribute]
        internal InputCacheDetails()
        {
        }
    }
}
