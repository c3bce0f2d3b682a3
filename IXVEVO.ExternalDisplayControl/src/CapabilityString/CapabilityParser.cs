/*
 * Reads a monitor's DDC/CI (MCCS) capability string and turns its vcp section into feature lists
 * on a MonitorInfo. GetMonitorCapabilities fetches the raw text through WinApi. ParseCapability
 * only flags the monitor as legacy or not, by looking for nested codes.
 * FillCapabilityBasedFeatures does the full parse: it cuts out the vcp(...) text, indexes each
 * parenthesised code and its nested codes with FillBraces, and builds a code → sub-code →
 * value-list map in MakeVCPData. FillFeatureSubFeature then resolves each code through the
 * monitor's VCPCodeHandler into VCPMasterFeature and VCPSubFeature entries. The map and the most
 * recently built master feature live in fields, so calls on one instance should not overlap.
 */
using IXVEVO.ExternalControl.Log;
using IXVEVO.ExternalDisplayControl.ColorCalibration.Common;
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IXVEVO.ExternalDisplayControl.CapabilityString
{
    public class CapabilityParser
    {
        /// <summary>
        /// Every method logs through this field, so it must be non-null before any call; the
        /// constructor stores it as given.
        /// </summary>
        public readonly ILogger _logger;
        /// <summary>
        /// Result of the last MakeVCPData call: a two-character VCP code mapped to its sub-codes,
        /// each holding a list of value codes or null. A null inner map marks a plain code.
        /// FillFeatureSubFeature reads it, and MakeVCPData falls back to it when it fails.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<string>>> _vcpSubVcpV2;
        /// <summary>
        /// Master feature most recently built by FillVCPFeatureFeature. FillSubVCPFeature attaches
        /// sub-features to it, so the call order in FillFeatureSubFeature decides which master each
        /// sub-feature belongs to.
        /// </summary>
        private VCPMasterFeature _vcpFeatures;
        public CapabilityParser(ILogger _logger)
        {
            this._logger = _logger;            
        }

        /// <summary>
        /// Two-step read through the Windows monitor configuration API: first the reply length,
        /// then the reply into a buffer of that capacity. A failure of either call is only logged
        /// with the Win32 error code. The method still carries on and returns whatever text the
        /// buffer holds, possibly empty.
        /// </summary>
        internal string GetMonitorCapabilities(IntPtr monitorHandle)
        {            
            _logger.WriteLog(EventLevel.Verbose, "CapabilityParser : GetMonitorCapabilities - Start");
            
            uint capabilitiesStringLength = 0;
            if (!WinApi.GetCapabilitiesStringLength(monitorHandle, ref capabilitiesStringLength))
            {
                uint errorCode = WinApi.GetLastError();
                _logger.WriteLog(EventLevel.Error, string.Format("CapabilityParser : GetMonitorCapabilities - GetCapabilitiesStringLength Error -{0}", errorCode));
            }

            StringBuilder capabilitiesString = new StringBuilder(Convert.ToInt32(capabilitiesStringLength));
            if (!WinApi.CapabilitiesRequestAndCapabilitiesReply(monitorHandle, capabilitiesString, capabilitiesStringLength))
            {
                uint errorCode = WinApi.GetLastError();
                _logger.WriteLog(EventLevel.Error, string.Format("CapabilityParser : GetMonitorCapabilities - CapabilitiesRequestAndCapabilitiesReply Error -{0}", errorCode));
            }
            string capabilityString = capabilitiesString.ToString();
            _logger.WriteLog(EventLevel.Verbose, "CapabilityParser : GetMonitorCapabilities - End");
            return capabilityString;
        }

        /// <summary>
        /// Classifies the monitor only and fills no feature lists. A code whose value list itself
        /// contains a parenthesised list marks version 2 style nesting.
        /// </summary>
        internal void ParseCapability(MonitorInfo monitorInfo)
        {
            this._logger.WriteLog(EventLevel.Verbose, "CapabilityParser : ParseCapability - Start");
            _logger.WriteLog(EventLevel.Informational, "Received Capability Monitor:" + monitorInfo.SerialNumber + ", Capability:" + monitorInfo.CapabilityString);
            var vcpString = GetVcpString(monitorInfo.CapabilityString);
            // Matches two hex digits, '(', one or more hex+(hex+) groups, optional hex digits and
            // ')'. With whitespace stripped, "DC(01(0203))" matches, while a flat "14(0508)" does
            // not, because nothing inside it is parenthesised.
            var mccsVersionRegExPattern = "([A-Fa-f0-9]{2}\\(([A-Fa-f0-9]+\\([A-Fa-f0-9]+\\))+[A-Fa-f0-9]*\\))";
            var mccsVersionMatch = Regex.Matches(vcpString, mccsVersionRegExPattern);
            // One nested code anywhere sets the version 2 flags. An empty vcp string, as returned
            // when extraction fails, has no match and marks the monitor legacy.
            if (mccsVersionMatch != null && mccsVersionMatch.Count > 0)
            {
                monitorInfo.IsLegacy = false;
                monitorInfo.IsVCPVersion2 = true;
            }
            else
            {
                monitorInfo.IsLegacy = true;
                monitorInfo.IsVCPVersion2 = false;
            }
            this._logger.WriteLog(EventLevel.Verbose, "CapabilityParser : ParseCapability - End");
        }

        /// <summary>
        /// Returns the inside of the top-level vcp(...) group with whitespace removed, or an empty
        /// string when the group cannot be cut out or any step throws. The end of the group is
        /// found from whichever known keyword starts next in the string, not by counting
        /// parentheses.
        /// </summary>
        private string GetVcpString(string capabilityString)
        {
            try
            {
                this._logger.WriteLog(EventLevel.Verbose, "CapabilityParser : GetVcpString - Start");
                // Whitespace is removed first so the keywords and the later "vcp(" and ")keyword"
                // markers match regardless of spacing in the monitor's reply.
                capabilityString = Regex.Replace(capabilityString, @"\s", string.Empty);

                // Each keyword's first occurrence is recorded, or -1 when it is absent, so missing
                // keywords sort ahead of every present one.
                var typeEnd = capabilityString.IndexOf("type", StringComparison.Ordinal);
                var protEnd = capabilityString.IndexOf("prot", StringComparison.Ordinal);
                var cmdEnd = capabilityString.IndexOf("cmds", StringComparison.Ordinal);
                var vcpEnd = capabilityString.IndexOf("vcp", StringComparison.Ordinal);
                var modelEnd = capabilityString.IndexOf("model", StringComparison.Ordinal);
                var mccsEnd = capabilityString.IndexOf("mccs_ver", StringComparison.Ordinal);
                var windowEnd = capabilityString.IndexOf("window", StringComparison.Ordinal);
                var vcpNameEnd = capabilityString.IndexOf("vcpname", StringComparison.Ordinal);
                var msWhqlEnd = capabilityString.IndexOf("mswhql", StringComparison.Ordinal);

                var keywordPositions = new Dictionary<string, int>
                {
                    { "type", typeEnd },
                    { "prot", protEnd },
                    
                    { "cmds", cmdEnd },
                    { "vcp", vcpEnd },
                    {"model",modelEnd },
                    {"mccs_ver",mccsEnd },
                    {"window",windowEnd },
                    { "vcpname", vcpNameEnd },
                    { "mswhql", msWhqlEnd }
                };

                // OrderBy is stable, so keywords with equal positions, such as several -1 entries,
                // keep the order in which the dictionary enumerates them.
                var sortedDictionary = keywordPositions.OrderBy(x => x.Value);
                var flag = false;
                var nextElement = string.Empty;
                var index = -1;

                // Finds the keyword right after vcp; index ends as vcp's position in the sorted
                // order. Example: with window, vcpname and mswhql absent and prot, type, model,
                // cmds, vcp, mccs_ver appearing in that order, index ends at 7 and nextElement is
                // mccs_ver.
                foreach (var v in sortedDictionary)
                {
                    if (flag)
                    {
                        nextElement = v.Key;
                        break;
                    }

                    if (v.Key.Equals("vcp"))
                    {
                        flag = true;
                    }
                    index++;
                }

                if (flag)
                {
                    if (!string.IsNullOrEmpty(nextElement))
                    {
                        // Asks StringOperator.Between for the text bounded by "vcp(" and a ')'
                        // joined to the next keyword, such as ")mccs_ver" in the example above.
                        capabilityString = StringOperator.Between(capabilityString, "vcp(", ")" + nextElement);
                        return Regex.Replace(capabilityString, @"\s", string.Empty);
                    }

                    // When vcp is the last keyword, the section runs from just after "vcp(" (4
                    // characters) to the end of the string, minus its final character, which is
                    // taken as the closing parenthesis of the whole capability string.
                    var extraEnd = capabilityString.IndexOf("vcp(", StringComparison.Ordinal);
                    var extraStart = extraEnd + 4;
                    if (index == (sortedDictionary.Count() - 1))
                    {
                        var extraString = capabilityString.Remove(capabilityString.Length - 1);
                        var vcpSection = extraString.Substring(extraStart);
                        return Regex.Replace(vcpSection, @"\s", string.Empty);
                    }
                }
            }
            catch (Exception exception)
            {
                this._logger.LogException(exception);
            }
            this._logger.WriteLog(EventLevel.Verbose, "CapabilityParser : GetVcpString - End");
            return string.Empty;
        }

        /// <summary>
        /// Any failure, including an empty map from MakeVCPData, is logged and swallowed, leaving
        /// the monitor with whatever lists were filled by then; these are empty if the failure came
        /// before FillFeatureSubFeature.
        /// </summary>
        public void FillCapabilityBasedFeatures(MonitorInfo monitor)
        {
            try
            {
                this._logger.WriteLog(EventLevel.Verbose, "CapabilityParser : FillCapabilityBasedFeatures - Start");
                _logger.WriteLog(EventLevel.Informational, "Received Capability Monitor:" + monitor.SerialNumber + ", Capability:" + monitor.CapabilityString);
                monitor.VCPMasterFeatures = new List<VCPMasterFeature>();
                monitor.VCPSubFeatures = new List<VCPSubFeature>();

                var vcpString = GetVcpString(monitor.CapabilityString);

                // First pass: each outermost parenthesised code in the vcp text, keyed by its
                // two-character code.
                var firstPairs = FillBraces(vcpString);
                var secondPairs = new Dictionary<string, Dictionary<string, string>>();
                foreach (var key in firstPairs.Keys)
                {
                    var value = firstPairs[key];
                    // Second pass: Substring(3, Length - 4) strips the "XX(" prefix and the
                    // trailing ")" before indexing the next level. "DC(01(0203))" gives inner text
                    // "01(0203)" and the map 01 → "01(0203)". "14(0508)" gives "0508" and an empty
                    // map.
                    var tempVcp = value.Substring(3, value.Length - 4);
                    secondPairs.Add(key, FillBraces(tempVcp));
                }

                // Set here regardless of what ParseCapability decided earlier.
                monitor.IsVCPVersion2 = true;
                _vcpSubVcpV2 = MakeVCPData(vcpString, firstPairs, secondPairs);
                // A null or empty map means no code was recognised. The throw routes to the catch
                // below and skips FillFeatureSubFeature.
                if (_vcpSubVcpV2 == null || _vcpSubVcpV2.Count == 0)
                {
                    _logger.WriteLog(EventLevel.Warning, "MakeV2VcpData returns null!! ");
                    throw new Exception();
                }

                FillFeatureSubFeature(monitor);
            }
            catch (Exception exception)
            {
                this._logger.LogException(exception);
            }
        }

        /// <summary>
        /// Maps each two-character code that is directly followed by '(' to its full text up to the
        /// matching ')'. For example, "020414(0508)DC(01(0203))" gives 14 → "14(0508)" and DC →
        /// "DC(01(0203))". Nested groups are consumed inside their parent, so only the outermost
        /// level of the given text is indexed. On an exception the entries found so far are
        /// returned.
        /// </summary>
        private Dictionary<string, string> FillBraces(string vcp)
        {
            var output = new Dictionary<string, string>();
            try
            {
                for (int i = 0; i < vcp.Length; i++)
                {
                    int begin = 0, end = 0;
                    var found = false;
                    // The code is the two characters before '('. A '(' at position 0 or 1 throws,
                    // which ends the scan through the catch.
                    if (vcp[i] == '(')
                    {
                        var first = vcp[i - 2];
                        var second = vcp[i - 1];
                        var stringBuilder = new StringBuilder();
                        stringBuilder.Append(first);
                        stringBuilder.Append(second);

                        // Counts '(' and ')' until they balance. i advances with j, so after the
                        // outer loop's own increment the scan resumes one character past the
                        // closing ')'. The next code is still found because it is read backwards
                        // from its '('.
                        for (int j = i; j < vcp.Length; j++)
                        {
                            i++;
                            if (vcp[j] != ')')
                            {

                                if (vcp[j] == '(')
                                {
                                    begin++;
                                    found = true;
                                }
                                stringBuilder.Append(vcp[j]);
                            }
                            else
                            {
                                end++;
                                stringBuilder.Append(vcp[j]);
                            }

                            if ((begin == end) && found)
                            {
                                var key = stringBuilder[0].ToString() + stringBuilder[1].ToString();
                                // A repeated code keeps its first text, and later occurrences are
                                // skipped.
                                if (output.ContainsKey(key))
                                {
                                    break;
                                }

                                output.Add(key, stringBuilder.ToString());
                                break;
                            }
                        }
                    }
                }
                return output;
            }
            catch (Exception exception)
            {
                this._logger.LogException(exception);
                return output;
            }
        }

        /// <summary>
        /// Walks the vcp text one code at a time. A code not followed by '(' becomes a plain entry
        /// with a null value. A code followed by a flat group gets its value codes as sub-keys with
        /// null lists. A code whose group nests further gets CreateSecondVcp's sub-code →
        /// value-list map. Traced on "020414(0508)DC(01(0203))": 02 → null, 04 → null, 14 → {05,
        /// 08}, DC → {01 → [02, 03]}.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<string>>> MakeVCPData(string vcp, Dictionary<string, string> firstPairs, Dictionary<string, Dictionary<string, string>> secondPairs)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside MakeV2VcpData");
            try
            {
                var output = new Dictionary<string, Dictionary<string, List<string>>>();
                for (int i = 0; i < vcp.Length - 1; i++)
                {
                    if (i + 1 > vcp.Length)
                    {
                        break;
                    }
                    var key = vcp[i].ToString() + vcp[i + 1].ToString();


                    if (!string.IsNullOrEmpty(key) && i + 1 < vcp.Length)
                    {
                        // The character after the code decides its shape. Past the end of the text
                        // it is '\0', so a trailing code is treated as plain.
                        var channel = '\0';
                        try
                        {
                            channel = i + 2 < vcp.Length ? vcp[i + 2] : '\0';
                        }
                        catch (Exception exception)
                        {
                            _logger.LogException(exception);
                        }

                        if (channel == '(')
                        {
                            if (firstPairs.ContainsKey(key))
                            {
                                var currentInfo = new Dictionary<string, List<string>>();
                                if (secondPairs.ContainsKey(key) && secondPairs[key].Count == 0)
                                {
                                    var insideVcp = firstPairs[key];
                                    var tempVcp = insideVcp.Substring(3, insideVcp.Length - 4);
                                    // Moves i to the group's closing ')', so the loop's increment
                                    // starts the next code just after it. For "14(0508)" found at
                                    // index 4, i becomes 4 + 7 = 11.
                                    i += insideVcp.Length - 1;
                                    var inside = CreateFirstVcp(tempVcp);
                                    if (inside != null && inside.Count > 0)
                                    {
                                        foreach (var valueCode in inside)
                                        {
                                            if (!currentInfo.ContainsKey(valueCode))
                                            {
                                                currentInfo.Add(valueCode, null);
                                            }
                                        }
                                    }

                                    if (!output.ContainsKey(key))
                                    {
                                        output.Add(key, currentInfo);
                                    }
                                }

                                if (secondPairs.ContainsKey(key) && secondPairs[key].Count != 0)
                                {
                                    var insideVcp = firstPairs[key];
                                    var tempVcp = insideVcp.Substring(3, insideVcp.Length - 4);
                                    i += insideVcp.Length - 1;
                                    var inside = CreateSecondVcp(tempVcp, key, secondPairs[key]);
                                    if (inside != null && inside.Count > 0)
                                    {
                                        if (!output.ContainsKey(key))
                                        {
                                            output.Add(key, inside);
                                        }
                                    }
                                }
                            }
                        }
                        else if (i + 1 < vcp.Length)
                        {
                            // Skips the second character of the plain code. A key that contains a
                            // parenthesis is dropped rather than stored.
                            i++;
                            if (i >= vcp.Length)
                            {
                                break;
                            }
                            if (!key.Contains('(') && !key.Contains(')'))
                            {
                                if (!output.ContainsKey(key))
                                {
                                    output.Add(key, null);
                                }
                            }
                        }
                    }
                }

                return output;
            }
            catch (Exception exception)
            {
                this._logger.LogException(exception);
                // On failure the map from the previous call is returned, or null if there was
                // none; FillCapabilityBasedFeatures treats null as a failure.
                return _vcpSubVcpV2;
            }
        }

        /// <summary>
        /// Handles a code whose values contain nested groups; insideVcp is the code's inner text
        /// and secondPairs its nested groups from FillBraces. A sub-code followed by '(' maps to
        /// the value codes inside its group, and a sub-code without a group maps to null. For
        /// "01(0203)" the result is 01 → [02, 03]. A sub-code whose group yields no value codes is
        /// left out. On any exception the map built so far is returned.
        /// </summary>
        private Dictionary<string, List<string>> CreateSecondVcp(string insideVcp, string data, Dictionary<string, string> secondPairs)
        {
            var tempCapabilityInfo = new Dictionary<string, List<string>>();
            try
            {
                for (int j = 0; j < insideVcp.Length - 1; j++)
                {
                    if (j + 1 > insideVcp.Length)
                    {
                        break;
                    }

                    // Spaces are skipped one character at a time.
                    if (insideVcp[j] != ' ')
                    {
                        var key = insideVcp[j].ToString() + insideVcp[j + 1].ToString();
                        if (j + 2 > insideVcp.Length)
                        {
                            continue;
                        }

                        if ((j + 2 != insideVcp.Length) && insideVcp[j + 2] == '(')
                        {
                            var value = secondPairs[key];
                            var tempVcp = value.Substring(3, value.Length - 4);
                            // Jumps j to the group's closing ')' so the nested values are not read
                            // again as sub-codes.
                            j += (value.Length - 1);
                            var inside = CreateFirstVcp(tempVcp);
                            if (inside?.Count > 0)
                            {
                                if (!tempCapabilityInfo.ContainsKey(key))
                                {
                                    tempCapabilityInfo.Add(key, inside);
                                }
                            }
                        }
                        else
                        {
                            j++;
                            if (j >= insideVcp.Length)
                            {
                                break;
                            }
                            if (!key.Contains('(') && !key.Contains(')'))
                            {
                                if (!tempCapabilityInfo.ContainsKey(key))
                                {
                                    tempCapabilityInfo.Add(key, null);
                                }
                            }
                        }
                    }
                }
                return tempCapabilityInfo;
            }
            catch (Exception exception)
            {
                this._logger.LogException(exception);
                return tempCapabilityInfo;
            }
        }

        /// <summary>
        /// Splits text into consecutive two-character codes, e.g. "0508" → [05, 08]. A pair that
        /// contains a parenthesis is discarded. A final lone character is ignored because the loop
        /// stops before the last index.
        /// </summary>
        private List<string> CreateFirstVcp(string insideVcp)
        {
            var subCapabilityString = new List<string>();
            try
            {
                for (int j = 0; j < insideVcp.Length - 1; j++)
                {
                    if ((j + 1) > insideVcp.Length)
                    {
                        break;
                    }
                    if (insideVcp[j] != ' ')
                    {
                        var testKey2 = insideVcp[j].ToString() + insideVcp[j + 1].ToString();
                        j++;
                        if (j >= insideVcp.Length)
                        {
                            break;
                        }
                        if (!testKey2.Contains('(') && !testKey2.Contains(')'))
                        {
                            subCapabilityString.Add(testKey2);
                        }
                    }
                }
                return subCapabilityString;
            }
            catch (Exception exception)
            {
                this._logger.LogException(exception);
                return subCapabilityString;
            }
        }

        /// <summary>
        /// Turns the parsed map into monitor features. A plain code becomes a master feature. If
        /// every sub-entry of a code has a null list, the code first becomes a master feature, and
        /// its entries then become sub-features of it. F8 is the exception: its entries are each
        /// looked up as their own master feature by code and sub-code. A sub-entry with a list
        /// becomes a version 2 master feature, and its list items become sub-features of that
        /// feature.
        /// </summary>
        private void FillFeatureSubFeature(MonitorInfo monitor)
        {
            _logger.WriteLog(EventLevel.Informational, "Inside FillV2FeatureSubFeature");
            monitor.VCPMasterFeatures = new List<VCPMasterFeature>();
            monitor.VCPSubFeatures = new List<VCPSubFeature>();
            foreach (var key in _vcpSubVcpV2.Keys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    var tempSubString = _vcpSubVcpV2[key];
                    // byte.Parse throws for a key that is not two hex digits. The exception leaves
                    // this method and is caught in FillCapabilityBasedFeatures, so later codes are
                    // not processed.
                    var vcpHex = byte.Parse(key, System.Globalization.NumberStyles.HexNumber);
                    if (tempSubString == null)
                    {
                        FillVCPFeatureFeature(monitor, key, string.Empty, false);
                        if (_vcpFeatures.FeatureName != null)
                        { continue; }
                    }
                    else
                    {
                        var count = 0;
                        var isSpecialCase = false;
                        foreach (var subKey in tempSubString.Keys)
                        {
                            if (tempSubString[subKey] == null)
                            {
                                count++;
                            }
                        }

                        // Every sub-entry being null means the code carries a flat value list,
                        // e.g. 14 → {05, 08}. The code is added as a master feature first so that
                        // _vcpFeatures points at it when its values are attached. A code whose
                        // lookup yields no enum name is skipped entirely.
                        if (count == tempSubString.Count)
                        {
                            // For F8 the entries go through the version 2 master lookup in the
                            // loop below instead of being attached as values.
                            if (key != "F8")
                            {
                                isSpecialCase = true;
                            }
                            FillVCPFeatureFeature(monitor, key, string.Empty, false);
                            if (_vcpFeatures.FeatureName == null)
                            {
                                continue;
                            }
                        }

                        foreach (var subKey in tempSubString.Keys)
                        {
                            var subList = tempSubString[subKey];
                            if (subList == null)
                            {
                                if (!string.IsNullOrEmpty(subKey))
                                {
                                    if (isSpecialCase)
                                    {
                                        FillSubVCPFeature(monitor, subKey, key);
                                    }
                                    else
                                    {
                                        FillVCPFeatureFeature(monitor, key, subKey, true);
                                    }
                                }
                            }
                            else
                            {
                                // Version 2 lookup by code and sub-code. Items are attached only
                                // when this yields a named, non-Default master feature.
                                FillVCPFeatureFeature(monitor, key, subKey, true);
                                if (_vcpFeatures.FeatureName != null)
                                {
                                    if (_vcpFeatures.MasterFeature != VCPMasterFunction.Default)
                                    {
                                        foreach (var item in subList)
                                        {
                                            if (!string.IsNullOrEmpty(item))
                                            {
                                                FillSubVCPFeature(monitor, item, key);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            _logger.WriteLog(EventLevel.Informational, "Leaving FillV2FeatureSubFeature");
        }

        /// <summary>
        /// Builds a new master feature and stores it in _vcpFeatures, replacing the previous one
        /// even when it is not added to the monitor. With isVersion2 the lookup uses both bytes and
        /// VCPCode is the sub-code text; otherwise subcode stays 0 and VCPCode is the code itself.
        /// </summary>
        private void FillVCPFeatureFeature(MonitorInfo monitor, string vcpVal, string subcodeVal, bool isVersion2)
        {
            byte subcode = 0;
            var vcp = vcpVal;
            var vcpHex = byte.Parse(vcpVal, System.Globalization.NumberStyles.HexNumber);
            if (isVersion2)
            {
                subcode = byte.Parse(subcodeVal, System.Globalization.NumberStyles.HexNumber);
                vcp = subcodeVal;
            }
            _vcpFeatures = new VCPMasterFeature();
            _vcpFeatures.SubFeatures = new List<VCPSubFunction>();
            _vcpFeatures.MasterFeature = (VCPMasterFunction)GetVcpValues(vcpHex, subcode, isVersion2, monitor);
            _vcpFeatures.FeatureType = GetFeatureType(_vcpFeatures.MasterFeature, monitor);

            // Enum.GetName returns null when the handler's value matches no VCPMasterFunction
            // member; callers check this to skip a code.
            _vcpFeatures.FeatureName = Enum.GetName(typeof(VCPMasterFunction), _vcpFeatures.MasterFeature);
            _vcpFeatures.FeatureDescription = _vcpFeatures.FeatureName;
            // Only a defined, non-Default function is added to VCPMasterFeatures.
            if (_vcpFeatures.MasterFeature != VCPMasterFunction.Default && _vcpFeatures.FeatureName != null)
            {
                _vcpFeatures.VCPCode = vcp;
                monitor.VCPMasterFeatures.Add(_vcpFeatures);
            }
        }

        /// <summary>
        /// Resolves a value code as a sub-function of the master currently in _vcpFeatures and
        /// records it on both the monitor and that master, unless it maps to Default.
        /// </summary>
        private void FillSubVCPFeature(MonitorInfo monitor, string mainSubVcpKey, string mainVCPKey)
        {
            // Convert.ToByte with base 16 accepts the "0x" prefix, so "05" parses as 5.
            Byte subcode = Convert.ToByte("0x" + mainSubVcpKey, 16);
            var subVcpFeature = new VCPSubFeature
            {
                SubFeature = (VCPSubFunction)GetSubVcpValues(subcode, _vcpFeatures.MasterFeature, monitor)
            };
            subVcpFeature.SubFeatureName = Enum.GetName(typeof(VCPSubFunction), subVcpFeature.SubFeature);

            if (subVcpFeature.SubFeature != VCPSubFunction.Default)
            {
                monitor.VCPSubFeatures.Add(subVcpFeature);
                _vcpFeatures?.SubFeatures?.Add(subVcpFeature.SubFeature);
            }
        }

        /// <summary>
        /// Version 1 lookups use the code alone. Version 2 lookups also pass the sub-code, to the
        /// handler's two-argument overload.
        /// </summary>
        private int GetVcpValues(byte vcpByte, byte subcodeByte, bool isVersion2, MonitorInfo monitorInfo)
        {
            if (!isVersion2)
            {
                return (int)monitorInfo.VCPCodeHandler.GetVCPMasterFunctionOfByte(vcpByte);
            }
            return (int)monitorInfo.VCPCodeHandler.GetVCPMasterFunctionOfByte(vcpByte, subcodeByte);
        }

        private FeatureType GetFeatureType(VCPMasterFunction vCPFunction, MonitorInfo monitorInfo)
        {
            // Only the FeatureType output is used; the other outputs are discarded.
            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vCPFunction, out bool _, out FeatureType typeOfVCP, out byte _, out byte _);
            return typeOfVCP;
        }

        /// <summary>
        /// Maps a value byte to a sub-function of the given master through the monitor's
        /// VCPCodeHandler.
        /// </summary>
        private int GetSubVcpValues(byte subcodeByte, VCPMasterFunction vcpCommand, MonitorInfo monitorInfo)
        {
            var subVcpFeature = monitorInfo.VCPCodeHandler?.GetVCPSubFunctionOfByte(subcodeByte, vcpCommand);
            return (int)subVcpFeature;
        }
    }
}
