/*
 * Reads and writes monitor control (VCP) settings on displays looked up by serial number. It turns
 * master-function and sub-function enums into command bytes and values through each display's
 * VCPCodeHandler and the WinApi wrappers. Public entry points first resolve a MonitorInfo from
 * MonitorListDetails, which must be filled before use. They then call per-monitor get or set
 * routines that retry a failed transfer once, pausing between attempts. Sub-coded features are
 * addressed by first writing the subcode with the read bit, then reading the reply and keeping its
 * low byte. Brightness reads update BrightnessMaxValue as shared state, successful writes for the
 * registered serial raise the single stored callback, and separate helpers pick the firmware
 * download base address from the registry and check local file paths against a pattern.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.IO;

using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Interfaces;
using IXVEVO.ExternalDisplayControl.Interops;
using IXVEVO.ExternalDisplayControl.Model;

namespace IXVEVO.ExternalDisplayControl.Utilities
{
    public class MonitorHelper : IMonitorHelper
    {
        /// <summary>
        /// Shared instance, created on first access by the Lazy wrapper below. Because the
        /// constructor is public, other instances can exist, and each keeps its own monitor list,
        /// callback and brightness maximum.
        /// </summary>
        public static IMonitorHelper Instance => instance.Value;
        #region Delegates

        /// <summary>
        /// Signature of the change callback. It receives the master function that was written and
        /// the value sent, which is the sub-function enum cast to int for non-continuous writes and
        /// the raw number for continuous writes.
        /// </summary>
        public delegate void MasterFunctionValueChange(VCPMasterFunction function, int value);

        #endregion
        #region Fields

        /// <summary>
        /// A Lazy built from only a factory delegate uses its default thread-safe mode, so
        /// concurrent first reads of Instance run the constructor once.
        /// </summary>
        private static Lazy<IMonitorHelper> instance = new Lazy<IMonitorHelper>(() => new MonitorHelper());
        /// <summary>
        /// Guards RegisterValueChangeNotification so the watched serial number and the callback are
        /// replaced together; the set methods read both without taking it.
        /// </summary>
        private object ValueChangeCallbackLock = new object();
        /// <summary>
        /// Serial number whose successful writes raise MasterFunctionValueChanged. It starts empty,
        /// and GetMonitorInfo rejects empty serials, so the serial-number set overloads cannot
        /// match it until a registration sets it.
        /// </summary>
        private string SerialNumber = string.Empty;
        private ExternalControl.Log.ILogger _logger;

        #endregion

        #region PublicMembers

        /// <summary>
        /// Single callback slot, replaced by RegisterValueChangeNotification. Every raise goes
        /// through ?.Invoke, so null means nobody is notified.
        /// </summary>
        public MasterFunctionValueChange MasterFunctionValueChanged;
        /// <summary>
        /// Filled by SetBaseFtpUrlPath and stays null until that method runs.
        /// </summary>
        public UriBuilder BaseFtpUrl { get; set; }
        /// <summary>
        /// Side effect of brightness reads through the GetVCPFeatureValue family. It holds the
        /// maximum reported by the most recent brightness attempt that was not cut short by the
        /// on-screen-menu sentinel, even if that attempt's result was false.
        /// </summary>
        public int BrightnessMaxValue { get; set; }
        /// <summary>
        /// List searched by every serial-number lookup. It must be populated before those lookups,
        /// because a null or empty list sends every caller down its display-not-found path.
        /// </summary>
        public List<MonitorInfo> MonitorListDetails { get; set; }

        #endregion

        #region PublicMethods

        ///<summary>
        /// Constructor for MonitorHelper. 
        /// Initializes default values
        ///</summary>
        ///
        public MonitorHelper()
        {
            // The logger is taken from the factory at construction, so that factory field must
            // already be set when Instance is first read. A later reassignment of the factory
            // field does not reach this object, which keeps the reference it copied.
            _logger = Factory.CreatorFactory.loggerInstance;
        }

        /// <summary>
        /// GetNonContinuousVCPFeature method gets current value of the given VCPMasterFunction 
        /// for the display with provided serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="vcpSubFunction">Output of current VCPSubFunction value</param>
        /// <returns>Error code of the operation</returns>
        /// 
        public VCPErrorCode GetNonContinuousVCPFeatureWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            // Starts as Failure and is overwritten by either branch below. The on-screen-menu path
            // returns directly and skips the closing log line.
            var returnErrorCode = VCPErrorCode.Failure;
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:GetNonContinuousVCPFeatureValue with Serial Number: " + serialNumber + " and " +
                $"Master Function: {vcpMasterFunction}");

            // Default is what callers receive when no display matches the serial.
            vcpSubFunction = VCPSubFunction.Default;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                int value = 0;
                isSuccess = GetVCPFeatureValue(vcpMasterFunction, monitorInfo, out value);
                // The raw reading is cast to the enum before the sentinel check. On the
                // on-screen-menu path the out value therefore carries Constants.OSDOpenError
                // reinterpreted as a VCPSubFunction.
                vcpSubFunction = (VCPSubFunction)value;
                // GetVCPFeatureValue returns false and leaves the sentinel in value when the
                // display answers with Constants.OSDOpenError. Checking value here separates that
                // case from a plain read failure, which would also return false.
                if (value == Constants.OSDOpenError)
                {
                    return VCPErrorCode.OSDOpenError;
                }
                // GetVCPFeatureValue has already retried once, so false here means both attempts
                // failed.
                returnErrorCode = isSuccess ? VCPErrorCode.Success : VCPErrorCode.Failure;
            }
            else
            {
                // Unlike the continuous variant, an unknown serial still falls through to the
                // closing log entry.
                returnErrorCode = VCPErrorCode.DisplayNotFound;
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:GetNonContinuousVCPFeatureListWithErrorCode with Status: {isSuccess}, Master function: {vcpMasterFunction} and " +
                $"Sub Function: {vcpSubFunction} Error code: {returnErrorCode}");
            return returnErrorCode;
        }
        /// <summary>
        /// GetContinuousVCPFeatureValue method gets current value of the given VCPMasterFunction 
        /// for the display with provided serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="value">Output of current VCP feature value</param>
        /// <returns>Error code of the operation</returns>
        /// 
        public VCPErrorCode GetContinuousVCPFeatureWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value)
        {
            var returnErrorCode = VCPErrorCode.Failure;
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:GetNonContinuousVCPFeatureValue with Serial Number: " + serialNumber + " and " +
                $"Master Function: {vcpMasterFunction}");
            // -1 is what callers see for an unknown serial. A found display overwrites it, because
            // the read routine sets its out value to 0 before reading.
            value = -1;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                int tempValue = 0;
                // The reading arrives already reduced to its low byte for sub-coded features and,
                // for non-continuous features, mapped to a sub-function number by the handler.
                isSuccess = GetVCPFeatureValue(vcpMasterFunction, monitorInfo, out tempValue);
                value = tempValue;
                // Same sentinel check as the non-continuous getter; it returns before the closing
                // log line.
                if (tempValue == Constants.OSDOpenError)
                {
                    return VCPErrorCode.OSDOpenError;
                }
                returnErrorCode = isSuccess ? VCPErrorCode.Success : VCPErrorCode.Failure;
            }
            else
            {
                // Returns early, so no closing log entry is written for an unknown serial.
                return VCPErrorCode.DisplayNotFound;
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:GetNonContinuousVCPFeatureValue with Status: {isSuccess}, Master function: {vcpMasterFunction} and " +
                $"Sub Function value: {value} Error code: {returnErrorCode}");
            return returnErrorCode;

        }

        /// <summary>
        /// Same flow as GetContinuousVCPFeatureWithErrorCode, but it uses the overload that also
        /// reports the device maximum and writes no log lines itself. That overload returns the
        /// transfer result unchanged on the sentinel, so the check below is what turns that case
        /// into OSDOpenError.
        /// </summary>
        public VCPErrorCode GetContinuousVCPFeatureValueWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value, out int maxValue)
        {
            var returnErrorCode = VCPErrorCode.Failure;
            value = -1;
            // maxValue stays -1 only for an unknown serial. Otherwise the read routine overwrites
            // it, even when the read fails.
            maxValue = -1;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                int tempValue = 0;
                isSuccess = GetVCPFeatureValue(vcpMasterFunction, monitorInfo, out tempValue, out maxValue);
                value = tempValue;
                if (tempValue == Constants.OSDOpenError)
                {
                    return VCPErrorCode.OSDOpenError;
                }
                returnErrorCode = isSuccess ? VCPErrorCode.Success : VCPErrorCode.Failure;
            }
            else
            {
                return VCPErrorCode.DisplayNotFound;
            }

            return returnErrorCode;

        }
        /// <summary>
        /// GetNonContinuousVCPFeatureList method gets list of supported VCPSubFunctions
        /// for the display with provided serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vCPMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="vcpSubFunction">Output list of supported VCPSubFunction values</param>
        /// <returns>Error code of the operation</returns>
        /// 
        public VCPErrorCode GetNonContinuousVCPFeatureListWithErrorCode(string serialNumber, VCPMasterFunction vCPMasterFunction, out List<VCPSubFunction> vcpSubFunction)
        {
            // Supported sub-functions come from the cached VCPMasterFeatures on MonitorInfo; no
            // command is sent to the display.
            VCPErrorCode returnStatus = VCPErrorCode.Failure;
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper GetSupportedVCPSubFunction:Get with Serial Number: " + serialNumber + " and " +
                $"Master Function: {vCPMasterFunction}");

            // Starts as an empty list, so an unknown serial or a missing master function yields an
            // empty list rather than null.
            vcpSubFunction = new List<VCPSubFunction>();
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                // VCPMasterFeatures is searched twice with the same predicate: this FirstOrDefault
                // only tests that an entry exists, and the next one fetches its SubFeatures. A
                // null VCPMasterFeatures short-circuits both to null.
                if (monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == vCPMasterFunction) != null)
                {
                    // The out list is replaced by the stored SubFeatures value. It is therefore
                    // null when that entry's SubFeatures is null, and in that case isSuccess stays
                    // false.
                    vcpSubFunction = monitorInfo.VCPMasterFeatures?.FirstOrDefault(x => x.MasterFeature == vCPMasterFunction)?.SubFeatures;
                    if (vcpSubFunction != null)
                    {
                        isSuccess = true;
                    }
                }
                // A display that is found but has no sub-functions is reported as
                // SubFunctionNotExist, not as a display error.
                returnStatus = isSuccess ? VCPErrorCode.Success : VCPErrorCode.SubFunctionNotExist;
            }
            else
            {
                // An unknown serial keeps the empty list created above.
                returnStatus = VCPErrorCode.DisplayNotFound;
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:GetNonContinuousVCPFeatureListWithErrorCode with Status: {isSuccess} and " +
                $"Sub Function: {vcpSubFunction}");
            return returnStatus;
        }

        /// <summary>
        /// GetNonContinuousVCPFeature method gets current value of the given VCPMasterFunction 
        /// for the display with provided serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="vcpSubFunction">Output of current VCPSubFunction value</param>
        /// <returns>true – when getting succeeded, false – otherwise</returns>
        /// 
        public bool GetNonContinuousVCPFeatureValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:GetNonContinuousVCPFeatureValue with Serial Number: " + serialNumber + " and " +
                $"Master Function: {vcpMasterFunction}");

            // Boolean counterpart of GetNonContinuousVCPFeatureWithErrorCode. An unknown serial
            // and a failed read both return false, and the on-screen-menu sentinel is not reported
            // separately, so vcpSubFunction may hold it cast to the enum.
            vcpSubFunction = VCPSubFunction.Default;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                int value = 0;

                isSuccess = GetVCPFeatureValue(vcpMasterFunction, monitorInfo, out value);
                vcpSubFunction = (VCPSubFunction)value;
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:GetNonContinuousVCPFeatureValue with Status: {isSuccess}, Master function: {vcpMasterFunction} and " +
                $"Sub Function: {vcpSubFunction}");
            return isSuccess;
        }

        /// <summary>
        /// GetSupportedVCPSubFunction method gets list of supported VCPSubFunctions
        /// for the display with provided serial number for the given VCPMasterFunction
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="vcpSubFunction">Output list of supported VCPSubFunction values</param>
        /// <returns>true - When getting list of supported VCPSubFunction succeeded</returns>
        public bool GetSupportedVCPSubFunction(string serialNumber, VCPMasterFunction vcpMasterFunction, out List<VCPSubFunction> vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper GetSupportedVCPSubFunction:Get with Serial Number: " + serialNumber + " and " +
                $"Master Function: {vcpMasterFunction}");

            // Boolean counterpart of GetNonContinuousVCPFeatureListWithErrorCode. A missing
            // display and a missing master-function entry both give false. The out list ends null
            // when the stored entry's SubFeatures is null.
            vcpSubFunction = new List<VCPSubFunction>();
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                if (monitorInfo.VCPMasterFeatures?.FirstOrDefault(feature => feature.MasterFeature == vcpMasterFunction) != null)
                {
                    vcpSubFunction = monitorInfo.VCPMasterFeatures?.FirstOrDefault(x => x.MasterFeature == vcpMasterFunction)?.SubFeatures;
                    if (vcpSubFunction != null)
                    {
                        isSuccess = true;
                    }
                }
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:GetSupportedInputVCPSubFunction with Status: {isSuccess} and " +
                $"Sub Function: {vcpSubFunction}");
            return isSuccess;
        }

        /// <summary>
        /// GetContinuousVCPFeatureValue method gets current value of the given VCPMasterFunction 
        /// for the display with provided serial number.
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="value">Output of current VCP feature value</param>
        /// <returns>true – when getting succeeded, false – otherwise</returns>
        ///
        public bool GetContinuousVCPFeatureValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value)
        {
            // No logging here. value stays -1 for an unknown serial; for a found display it is
            // passed straight to the read routine, which resets it to 0 before reading.
            value = -1;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {

                isSuccess = GetVCPFeatureValue(vcpMasterFunction, monitorInfo, out value);
            }

            return isSuccess;
        }

        /// <summary>
        /// Overload that also returns the device maximum. Its read routine returns the transfer
        /// result unchanged on the sentinel, so this can return true with value equal to
        /// Constants.OSDOpenError. Callers that need to tell the two apart must compare value.
        /// </summary>
        public bool GetContinuousVCPFeatureValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value, out int maxValue)
        {
            value = -1;
            maxValue = -1;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {

                isSuccess = GetVCPFeatureValue(vcpMasterFunction, monitorInfo, out value, out maxValue);
            }

            return isSuccess;
        }

        /// <summary>
        /// SetNonContinuousVCPFeatureValue method applies the provided VCPSubFunction value
        /// for the VCPMasterFunction for the display with provided serial number
        /// 
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="vcpSubFunction">VCPSubFuntion enumeration</param>
        /// <returns>true - When applying VCPSubFuntion succeeded, false-otherwise</returns>

        public bool SetNonContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:SetNonContinousVCPFeatureValue with Device id: " + serialNumber +
                $", Master Function: {vcpMasterFunction}, Sub function: {vcpSubFunction}");

            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                // Delegates to the MonitorInfo overload, which maps the sub-function to its hex
                // code and retries the write. A false from it covers both an unmappable
                // sub-function and two failed writes.
                isSuccess = SetNonContinuousVCPFeatureValue(vcpMasterFunction, vcpSubFunction, monitorInfo);
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:SetNonContinousVCPFeatureValue with Status: {isSuccess}");

            // The callback fires only after a successful write and only for the serial stored by
            // RegisterValueChangeNotification. It receives the sub-function as its enum integer.
            if (isSuccess && SerialNumber.Equals(serialNumber))
            {
                MasterFunctionValueChanged?.Invoke(vcpMasterFunction, (int)vcpSubFunction);
            }
            return isSuccess;
        }
        public VCPErrorCode SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, string serialNumber, VCPSubFunction vcpSubFunction)
        {
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:SetNonContinousVCPFeatureValue with Device id: " + serialNumber +
                $", Master Function: {vcpMasterFunction}, Sub function: {vcpSubFunction}");

            // An unknown serial returns DisplayNotFound early, without the closing log line or any
            // notification.
            var returnErrorCode = VCPErrorCode.Failure;

            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                isSuccess = SetNonContinuousVCPFeatureValue(vcpMasterFunction, vcpSubFunction, monitorInfo);
                returnErrorCode = isSuccess ? VCPErrorCode.Success : VCPErrorCode.Failure;
            }
            else
            {
                return VCPErrorCode.DisplayNotFound;
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:SetNonContinousVCPFeatureValue with Status: {returnErrorCode}");

            if (isSuccess && SerialNumber.Equals(serialNumber))
            {
                MasterFunctionValueChanged?.Invoke(vcpMasterFunction, (int)vcpSubFunction);
            }
            return returnErrorCode;
        }
        /// <summary>
        /// Continuous write by serial number. The MonitorInfo overload it calls folds any subcode
        /// into its own copy of the value and raises no notification, so the check after the write
        /// is the only notification on this path.
        /// </summary>
        public VCPErrorCode SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, string serialNumber, int value)
        {
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:SetNonContinousVCPFeatureValue with Device id: " + serialNumber +
                $", Master Function: {vcpMasterFunction}, Sub function: {value}");

            var returnErrorCode = VCPErrorCode.Failure;
            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                isSuccess = SetContinuousVCPFeatureValue(vcpMasterFunction, value, monitorInfo);
                returnErrorCode = isSuccess ? VCPErrorCode.Success : VCPErrorCode.Failure;
            }
            else
            {
                return VCPErrorCode.DisplayNotFound;
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:SetNonContinousVCPFeatureValue with Status: {returnErrorCode}");

            if (isSuccess && SerialNumber.Equals(serialNumber))
            {
                // The callback receives the caller's raw number. The subcode combination changed
                // only the inner method's parameter copy, never this int.
                MasterFunctionValueChanged?.Invoke(vcpMasterFunction, value);
            }
            return returnErrorCode;

        }
        /// <summary>
        /// SetContinuousVCPFeatureValue method applies the provided VCPFeature value
        /// for the VCPMasterFunction for the display with provided serial number
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="value">VCP feature value to apply</param>
        /// <returns>true - When applying VCPFeature succeeded, false-otherwise</returns>

        public bool SetContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, string serialNumber, int value)
        {
            _logger.WriteLog(EventLevel.Informational, "Start MonitorHelper:SetContinuousVCPFeatureValue with Device id: " + serialNumber +
                $", Master Function: {vcpMasterFunction}, Value: {value}");

            bool isSuccess = false;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                // Returns false both for an unknown serial and for two failed writes. Only the log
                // line written by GetMonitorInfo tells the two cases apart.
                isSuccess = SetContinuousVCPFeatureValue(vcpMasterFunction, value, monitorInfo);
            }

            _logger.WriteLog(EventLevel.Informational, $"End MonitorHelper:SetContinuousVCPFeatureValue with Status: {isSuccess}");

            if (isSuccess && SerialNumber.Equals(serialNumber))
            {
                MasterFunctionValueChanged?.Invoke(vcpMasterFunction, value);
            }
            return isSuccess;
        }

        /// <summary>
        /// GetVCPFeatureValue method gets VCPFeature value for all valid VCP codes
        /// </summary>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="monitorInfo">MonitorInfo as an Object</param>
        /// <param name="currentValue">reference parameter to read Current feature value</param>
        /// <returns>true - when begetting VCPFeatureValue succeeded, false-otherwise</returns>
        public bool GetVCPFeatureValue(VCPMasterFunction vcpMasterFunction, MonitorInfo monitorInfo, out int currentValue)
        {
            // The first transfer overwrites result. The loop runs at most twice, with intIndex 0
            // then 1, and stops after the first successful attempt.
            bool result = true;
            currentValue = 0;
            int intIndex = 0;

            // Reply pointer passed by ref to the WinApi wrapper on every attempt. It starts as
            // IntPtr.Zero, and this method does nothing else with it.
            IntPtr pdwReturnedFeatureReply = IntPtr.Zero;
            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            // The per-display handler translates the master function into four things: the command
            // byte, whether it is addressed through a subcode, that subcode byte, and whether the
            // feature is continuous or non-continuous.
            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

            do
            {
                int maximumValue;
                if (isSubCode)
                {
                    // For sub-coded features, the subcode with the read bit (see
                    // GetReadBitOfSubCode) is written to the same command before it is read. The
                    // result of that write is not checked.
                    int readSetCommandValue = GetReadBitOfSubCode(sCode);
                    WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, readSetCommandValue);
                }
                result = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maximumValue);
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: VCP CommandByte = {cmdCode}, Result = {result} and Current value = {currentValue}.");

                // The sentinel is compared on the raw reply, before any masking or mapping.
                // Returning false here skips the retry and leaves the sentinel in currentValue for
                // the caller to detect.
                if (currentValue == Constants.OSDOpenError)
                {
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: Getting OSDOpenError.");
                    return false;
                }
                if (isSubCode)
                {
                    // Sub-coded replies keep only the first byte of BitConverter's array, which on
                    // a little-endian machine is the lowest byte. For example, a reply of 0x1234
                    // becomes 0x34.
                    currentValue = BitConverter.GetBytes(currentValue)[0];
                }

                // Non-continuous readings are converted by the handler from the device byte to a
                // VCPSubFunction number, so callers can cast the result straight to the enum.
                if (featureType == FeatureType.NonContinuous && currentValue != Constants.OSDOpenError)
                {
                    currentValue = (int)monitorInfo.VCPCodeHandler.GetVCPSubFunctionOfByte(currentValue, vcpMasterFunction);
                }

                // Brightness reads refresh the shared BrightnessMaxValue on every attempt that
                // gets this far, including one whose result is false.
                if (VCPMasterFunction.Brightness == vcpMasterFunction)
                {
                    BrightnessMaxValue = maximumValue;
                }

                // The 100 ms pause runs after every attempt. A successful read therefore still
                // costs 100 ms, and two failed reads about 200 ms.
                System.Threading.Thread.Sleep(100);
                intIndex++;
            } while (!result && intIndex <= 1);
            return result;
        }
        
        /// <summary>
        /// Same steps as the overload above, but the device maximum goes to the caller as maxValue
        /// with no subcode masking or mapping. On the sentinel it returns the transfer result
        /// instead of false, so callers must compare currentValue to detect that case.
        /// </summary>
        public bool GetVCPFeatureValue(VCPMasterFunction vcpMasterFunction, MonitorInfo monitorInfo, out int currentValue,out int maxValue)
        {
            bool result = true;
            currentValue = 0;
            int intIndex = 0;

            IntPtr pdwReturnedFeatureReply = IntPtr.Zero;
            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

            do
            {
                if (isSubCode)
                {
                    int readSetCommandValue = GetReadBitOfSubCode(sCode);
                    WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, readSetCommandValue);
                }
                result = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maxValue);
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: VCP CommandByte = {cmdCode}, Result = {result} and Current value = {currentValue}.");

                if (currentValue == Constants.OSDOpenError)
                {
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: Getting OSDOpenError.");
                    return result;
                }
                if (isSubCode)
                {
                    currentValue = BitConverter.GetBytes(currentValue)[0];
                }

                if (featureType == FeatureType.NonContinuous && currentValue != Constants.OSDOpenError)
                {
                    currentValue = (int)monitorInfo.VCPCodeHandler.GetVCPSubFunctionOfByte(currentValue, vcpMasterFunction);
                }

                if (VCPMasterFunction.Brightness == vcpMasterFunction)
                {
                    BrightnessMaxValue = maxValue;
                }

                System.Threading.Thread.Sleep(100);
                intIndex++;
            } while (!result && intIndex <= 1);
            return result;
        }

        /// <summary>
        /// Error-code form of GetVCPFeatureValue that also accepts a null MonitorInfo and reports
        /// it as DisplayNotFound. The sentinel is checked both on the raw reply and after
        /// non-continuous mapping, and two failed transfers give ReadingError.
        /// </summary>
        public VCPErrorCode GetVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, MonitorInfo monitorInfo, out int currentValue)
        {
            bool result = true;
            currentValue = 0;
            int intIndex = 0;
            IntPtr pdwReturnedFeatureReply = IntPtr.Zero;

            if (monitorInfo == null)
            {
                return VCPErrorCode.DisplayNotFound;
            }

            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

            do
            {
                int maximumValue;
                if (isSubCode)
                {
                    int readSetCommandValue = GetReadBitOfSubCode(sCode);
                    WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, readSetCommandValue);
                }
                result = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maximumValue);
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: VCP CommandByte = {cmdCode}, Result = {result} and Current value = {currentValue}.");

                if (currentValue == Constants.OSDOpenError)
                {
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: Getting OSDOpenError.");
                    return VCPErrorCode.OSDOpenError;
                }
                if (isSubCode)
                {
                    currentValue = BitConverter.GetBytes(currentValue)[0];
                }
                if (featureType == FeatureType.NonContinuous && currentValue != Constants.OSDOpenError)
                {
                    currentValue = (int)monitorInfo.VCPCodeHandler.GetVCPSubFunctionOfByte(currentValue, vcpMasterFunction);
                    // If the handler's mapping returns a number equal to Constants.OSDOpenError,
                    // that is reported as OSDOpenError as well.
                    if (currentValue == Constants.OSDOpenError)
                    {
                        _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetVCPFeatureValue:: Getting OSDOpenError.");
                        return VCPErrorCode.OSDOpenError;
                    }
                }

                if (VCPMasterFunction.Brightness == vcpMasterFunction)
                {
                    BrightnessMaxValue = maximumValue;
                }

                System.Threading.Thread.Sleep(100);
                intIndex++;
            } while (!result && intIndex <= 1);
            // result reflects only the last attempt. False after both attempts means ReadingError,
            // while currentValue still holds that attempt's processed reading.
            if (!result)
            {
                return VCPErrorCode.ReadingError;
            }
            return VCPErrorCode.Success;
        }
        /// <summary>
        /// GetVCPFeatureMaximumValue method gets maximum VCP Feature value for all valid VCP codes
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="maximumValue">reference parameter to read maximum support feature value</param>
        /// <returns>true - when begetting VCPFeatureValue succeeded, false-otherwise</returns>
        public bool GetVCPFeatureMaximumValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int maximumValue)
        {
            // Works like the value reads but keeps the device maximum instead. The sentinel is
            // tested on maximumValue, sub-coded replies keep its low byte, and non-continuous
            // features map it through the handler. An unknown serial returns false with
            // maximumValue 0.
            bool result = false;
            maximumValue = 0;
            MonitorInfo monitorInfo;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                int intIndex = 0;
                IntPtr pdwReturnedFeatureReply = IntPtr.Zero;
                bool isSubCode;
                FeatureType featureType;
                byte cmdCode;
                byte sCode;

                monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

                do
                {
                    int readSetCommandValue;
                    if (isSubCode)
                    {
                        readSetCommandValue = GetReadBitOfSubCode(sCode);
                        WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, readSetCommandValue);
                    }
                    int currentValue;
                    result = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maximumValue);
                    // A maximum equal to the sentinel returns the transfer result at once. That
                    // result can be true, with maximumValue left at the sentinel.
                    if (maximumValue == Constants.OSDOpenError)
                    {
                        return result;
                    }
                    if (isSubCode)
                    {
                        maximumValue = BitConverter.GetBytes(maximumValue)[0];
                    }

                    if (featureType == FeatureType.NonContinuous && maximumValue != Constants.OSDOpenError)
                    {
                        maximumValue = (int)monitorInfo.VCPCodeHandler.GetVCPSubFunctionOfByte(maximumValue, vcpMasterFunction);
                    }

                    // Unlike the value reads, this method never updates BrightnessMaxValue.
                    System.Threading.Thread.Sleep(100);
                    intIndex++;
                } while (!result && intIndex <= 1);
            }
            return result;
        }
        /// <summary>
        /// Two-byte variant. The maximum is returned exactly as the wrapper reported it, with no
        /// low-byte masking or sub-function mapping, so values above 255 survive. The sentinel test
        /// and the retry match GetVCPFeatureMaximumValue.
        /// </summary>
        public bool GetVCPFeatureTwoByteMaximumValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int maximumValue)
        {
            bool result = false;
            maximumValue = 0;

            MonitorInfo monitorInfo;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                int intIndex = 0;
                IntPtr pdwReturnedFeatureReply = IntPtr.Zero;
                bool isSubCode;
                FeatureType featureType;
                byte cmdCode;
                byte sCode;

                monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

                do
                {
                    int readSetCommandValue;
                    if (isSubCode)
                    {
                        readSetCommandValue = GetReadBitOfSubCode(sCode);
                        WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, readSetCommandValue);
                    }
                    int currentValue;
                    result = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maximumValue);
                    if (maximumValue == Constants.OSDOpenError)
                    {
                        return result;
                    }
                    System.Threading.Thread.Sleep(100);
                    intIndex++;
                } while (!result && intIndex <= 1);
            }
            return result;
        }

        /// <summary>
        /// Returns the current value and the full maximum with an error code. For sub-coded
        /// features only currentValue is reduced to its low byte, and maximumValue is left whole.
        /// An unknown serial returns DisplayNotFound before any transfer.
        /// </summary>
        public VCPErrorCode GetVCPFeatureTwoByteMaximumValueWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out int currentValue, out int maximumValue)
        {
            currentValue = 0;
            maximumValue = 0;

            MonitorInfo monitorInfo;
            if (!GetMonitorInfo(serialNumber, out monitorInfo))
            {
                return VCPErrorCode.DisplayNotFound;
            }

            int intIndex = 0;
            IntPtr pdwReturnedFeatureReply = IntPtr.Zero;
            var result = false;
            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

            do
            {
                if (isSubCode)
                {
                    int readSetCommandValue = GetReadBitOfSubCode(sCode);
                    WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, readSetCommandValue);
                }
                result = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maximumValue);
                // Here the sentinel is tested on currentValue, not on the maximum as in the
                // boolean two-byte variant.
                if (currentValue == Constants.OSDOpenError)
                {
                    return VCPErrorCode.OSDOpenError;
                }
                if (isSubCode)
                {
                    currentValue = BitConverter.GetBytes(currentValue)[0];
                }
                System.Threading.Thread.Sleep(100);
                intIndex++;
            } while (!result && intIndex <= 1);
            if (result)
            {
                return VCPErrorCode.Success;
            }
            else
            {
                // On ReadingError the maximum is reset to 0, while currentValue keeps whatever the
                // last attempt produced.
                maximumValue = 0;
                return VCPErrorCode.ReadingError;
            }
        }
        /// <summary>
        /// SetNonContinuousVCPFeatureValue method applies the provided VCPSubFunction value
        /// for the VCPMasterFunction for the given display
        /// 
        /// </summary>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="vcpSubFunction">VCPSubFuntion enumeration</param>
        /// <param name="monitorInfo">MonitorInfo as an Object</param>
        /// <returns>true - When applying VCPSubFuntion succeeded, false-otherwise</returns>
        public bool SetNonContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "MonitorHelper: Inside SetNonContinuousVCPFeatureValue");

            // Writes a sub-function by translating it to the device's hex code and then retrying
            // the write once. The serial-number set overloads call this after their lookup.
            bool result = true;
            int intIndex = 0;
            int applyValue = 0;
            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);
            // Only non-continuous features go through translation. A sub-function the handler
            // cannot map returns false before any command is sent.
            if (featureType == FeatureType.NonContinuous)
            {
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue:: Values to MonitorHelper:SetNonContinuousVCPFeatureValue::{vcpMasterFunction} and {vcpSubFunction}");
                int hexValue;
                if (monitorInfo.VCPCodeHandler.GetHexValueOfVCPSubFunction(vcpMasterFunction, vcpSubFunction, out hexValue))
                {
                    applyValue = hexValue;
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue::GetHexValueOfVCPSubFunction returns true, Apply value = {applyValue}");
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue::GetHexValueOfVCPSubFunction returns false");
                    return false;
                }
            }

            do
            {
                // The 50 ms pause comes before each write, so even a single successful write waits
                // 50 ms. At most two writes are sent.
                System.Threading.Thread.Sleep(50);
                result = WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, applyValue);
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue:: VCP CommandByte = {cmdCode}, Result = {result} and Value = {applyValue}.");
                intIndex++;
            } while (!result && intIndex <= 1);

            if (result)
            {
                // The notification check finds the entry in MonitorListDetails with the same
                // MonitorHandle and compares its serial to the registered one. A MonitorInfo
                // passed in directly therefore still notifies when its handle belongs to the
                // watched display.
                if (SerialNumber.Equals(MonitorListDetails?.FirstOrDefault(x => x.MonitorHandle == monitorInfo.MonitorHandle)?.SerialNumber))
                {
                    MasterFunctionValueChanged?.Invoke(vcpMasterFunction, (int)vcpSubFunction);
                }
            }
            return result;
        }

        /// <summary>
        /// Error-code form of the write above; an unmappable sub-function gives Failure. When a
        /// write fails, a read of the same command checks for the on-screen-menu sentinel and
        /// returns OSDOpenError if it finds it. The read's own result then replaces status, so it
        /// also decides whether the loop stops and which code is returned.
        /// </summary>
        public VCPErrorCode SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, MonitorInfo monitorInfo)
        {
            _logger.WriteLog(EventLevel.Informational, "MonitorHelper: Inside SetNonContinuousVCPFeatureValue");
            VCPErrorCode result = VCPErrorCode.Failure;
            int intIndex = 0;
            int applyValue = 0;
            IntPtr pdwReturnedFeatureReply = IntPtr.Zero;
            var status = false;
            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);
            if (featureType == FeatureType.NonContinuous)
            {
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue:: Values to MonitorHelper:SetNonContinuousVCPFeatureValue::{vcpMasterFunction} and {vcpSubFunction}");
                int hexValue;
                if (monitorInfo.VCPCodeHandler.GetHexValueOfVCPSubFunction(vcpMasterFunction, vcpSubFunction, out hexValue))
                {
                    applyValue = hexValue;
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue::GetHexValueOfVCPSubFunction returns true, Apply value = {applyValue}");
                }
                else
                {
                    _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue::GetHexValueOfVCPSubFunction returns false");
                    return VCPErrorCode.Failure;
                }
            }

            do
            {
                System.Threading.Thread.Sleep(50);
                status = WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, applyValue);
                if (!status)
                {
                    int currentValue;
                    int maximumValue;
                    // Read probe used only after a failed write. Its current value is inspected
                    // for the sentinel, and the maximum is discarded.
                    status = WinApi.GetVCPFeatureAndVCPFeatureReply(monitorInfo.MonitorHandle, cmdCode, ref pdwReturnedFeatureReply, out currentValue, out maximumValue);
                    if (currentValue == Constants.OSDOpenError)
                    {
                        return VCPErrorCode.OSDOpenError;
                    }
                }
                // Recomputed on every attempt, so the returned code matches the last attempt's
                // status.
                result = status ? VCPErrorCode.Success : VCPErrorCode.Failure;
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetNonContinuousVCPFeatureValue:: VCP CommandByte = {cmdCode}, Result = {result} and Value = {applyValue}.");
                intIndex++;
            } while (!status && intIndex <= 1);

            if (status)
            {
                // The same handle-based lookup as in the boolean overload decides whether the
                // registered callback fires.
                if (SerialNumber.Equals(MonitorListDetails?.FirstOrDefault(x => x.MonitorHandle == monitorInfo.MonitorHandle)?.SerialNumber))
                {
                    MasterFunctionValueChanged?.Invoke(vcpMasterFunction, (int)vcpSubFunction);
                }
            }

            return result;
        }
        /// <summary>
        /// SetContinuousVCPFeatureValue method applies the provided VCPFeature value
        /// for the VCPMasterFunction for the given display
        /// </summary>
        /// <param name="vcpMasterFunction">VCPMasterFuntion enumeration</param>
        /// <param name="value">VCP feature value to apply</param>
        /// <param name="monitorInfo">MonitorInfo as an Object</param>
        /// <returns>true - When applying VCPFeature succeeded, false-otherwise</returns>
        public bool SetContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, int value, MonitorInfo monitorInfo)
        {
            // Continuous writes send the number as given unless the feature is sub-coded. The
            // retry and the 50 ms pre-write pause match the non-continuous write, and no
            // notification is raised here.
            bool result = true;
            int intIndex = 0;
            bool isSubCode;
            FeatureType featureType;
            byte cmdCode;
            byte sCode;

            monitorInfo.VCPCodeHandler.GetHexValueOfVCPMasterFunction(vcpMasterFunction, out isSubCode, out featureType, out cmdCode, out sCode);

            if (isSubCode)
            {
                // For sub-coded features the subcode moves to the high byte and is ORed with the
                // value, without the read bit. For example, subcode 0x12 with value 0x34 sends
                // 0x1234.
                value = GetReadBitOfSubCode(sCode, value);
            }

            do
            {
                System.Threading.Thread.Sleep(50);
                result = WinApi.SetVCPFeature(monitorInfo.MonitorHandle, cmdCode, value);
                _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:SetContinuousVCPFeatureValue:: VCP CommandByte = {cmdCode}, Result = {result} and Value = {value}.");
                intIndex++;
            } while (!result && intIndex <= 1);
            return result;
        }

        /// <summary>
        /// GetMonitorInfo method gets monitorInfo for given serial number
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <param name="monitorInfo">MonitorInfo as an Object</param>
        /// <returns>true - when monitorinfo fetching succeeded, false-otherwise</returns>
        public bool GetMonitorInfo(string serialNumber, out MonitorInfo monitorInfo)
        {
            bool result = false;
            monitorInfo = null;
            // A null or empty serial, or a null or empty MonitorListDetails, returns false with a
            // null out value without looking at any entry.
            if (!string.IsNullOrEmpty(serialNumber))
            {
                if (MonitorListDetails?.Count > 0)
                {
                    // The match uses string.Equals, so case and every character must agree. When
                    // several entries share a serial, the first in list order wins.
                    monitorInfo = MonitorListDetails.Where(monitor => monitor.SerialNumber.Equals(serialNumber)).FirstOrDefault();
                    result = (monitorInfo != null);
                }
            }
            // Logged on every lookup, including the one made by each public get and set method.
            _logger.WriteLog(EventLevel.Informational, $"MonitorHelper:GetMonitorInfo, DeviceId-{serialNumber} Status-{result}");
            return result;
        }

        /// <summary>
        /// GetReadBitOfSubCode method returns the VCP subcode shifted into the high byte with the read bit set.
        /// </summary>
        /// <param name="subCodeByte">SubCode as byte</param>
        /// <returns>Command value for reading the subcode</returns>
        public int GetReadBitOfSubCode(byte subCodeByte)
        {
            // Formats the byte as uppercase hex without padding, appends two zeros and parses the
            // result back, which equals shifting the byte left by eight bits. OR with 0x8000 then
            // sets the top bit of the 16-bit word. For example, 0x05 gives "500", parsed as 0x0500
            // and ORed to 0x8500; 0x1A gives 0x9A00.
            return int.Parse(string.Format("{0:X}{1}", subCodeByte, "00"), NumberStyles.HexNumber) | 0x8000;
        }

        /// <summary>
        /// GetReadBitOfSubCode method returns the VCP subcode shifted into the high byte combined with the given value.
        /// </summary>
        /// <param name="subCodeByte">SubCode as byte</param>
        /// <param name="value">Value to combine with the subcode</param>
        /// <returns>Command value for the subcode and value</returns>
        public int GetReadBitOfSubCode(byte subCodeByte, int value)
        {
            // Same shift, with value ORed in instead of 0x8000: 0x12 and 0x34 give 0x1234. Any
            // bits of value above its low byte land on the subcode bits, because OR does not mask
            // them.
            return int.Parse(string.Format("{0:X}{1}", subCodeByte, "00"), NumberStyles.HexNumber) | value;
        }

        /// <summary>
        /// GetDisplayName method gets the model name of the display for given serial number
        /// </summary>
        /// <param name="serialNumber">Serial number of the display</param>
        /// <returns>display name</returns>
        public string GetDisplayName(string serialNumber)
        {
            string displayName = string.Empty;
            MonitorInfo monitorInfo = null;
            if (GetMonitorInfo(serialNumber, out monitorInfo))
            {
                string name = monitorInfo.ModelName;
                // The raw model name is logged before trimming; a null name is logged as an empty
                // string.
                _logger.WriteLog(EventLevel.Informational, name ?? "");
                // Inner spaces are removed as well as outer ones, so a model name such as " AB 12
                // " becomes "AB12".
                name = name?.Trim().Replace(" ", string.Empty);
                if (!string.IsNullOrEmpty(name))
                {
                    // Names starting with the fixed prefix lose their first two characters; all
                    // other names are returned whole. An unknown serial, a null model name or one
                    // that is blank after trimming all give an empty string.
                    displayName = name.StartsWith("IXVEVO") ? name.Substring(2, name.Length - 2) : name;
                }
            }
            return displayName;
        }

        /// <summary>
        /// SetBaseFtpUrlPath method sets proper FTP URL path based on the current mode.
        /// Development, Stage or Production
        /// </summary>
        public void SetBaseFtpUrlPath()
        {
            // The production address is assigned first, so it remains in place when the registry
            // value matches no case or the read throws.
            BaseFtpUrl = new UriBuilder("https://downloads.example:443/pub/firmware.bucket/displays/");
            try
            {
                // Registry.GetValue returns the -1 default when the value is absent; -1 matches no
                // case below and keeps the production address. When the key itself is missing it
                // returns null, and the unboxing cast throws into the catch below. A value stored
                // as anything other than a 32-bit integer also throws there.
                FirmwareUpdateType type = (FirmwareUpdateType)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\IXVEVO\ExternalDisplayControl", "FWUPDATETYPE", -1);
                switch (type)
                {
                    case FirmwareUpdateType.Production:
                        _logger.WriteLog(EventLevel.Informational, "Production mode values are using for FTP!");
                        // Reassigns the same address the method started with.
                        BaseFtpUrl = new UriBuilder("https://downloads.example:443/pub/firmware.bucket/displays/");
                        break;
                    case FirmwareUpdateType.Development:
                        _logger.WriteLog(EventLevel.Informational, "Development mode values are using for FTP!");
                        BaseFtpUrl = new UriBuilder("https://downloads.example/pub/firmware.dev.bucket/displays/");
                        break;
                    case FirmwareUpdateType.Stage:
                        _logger.WriteLog(EventLevel.Informational, "Stage mode values are using for FTP!");
                        BaseFtpUrl = new UriBuilder("https://downloads.example/pub/firmware.stg.bucket/displays/");
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and BaseFtpUrl keeps the production address set before
                // the try.
                _logger.LogException(ex);
                _logger.WriteLog(EventLevel.Informational, "PRODUCTION mode values are using for FTP!");
            }
            _logger.WriteLog(EventLevel.Informational, $"FTP Base URL initialized as : {BaseFtpUrl}");
        }
        
        /// <summary>
        /// Validates a file path for safety against common path-related security risks.
        /// </summary>
        /// <param name="filePath">The file path to be validated.</param>
        /// <returns>True if the file path is valid and safe; otherwise, false.</returns>
        public bool ValidateFilePath(string filePath)
        {
            // The pattern requires a drive letter, a colon and a backslash, then segments free of
            // < > : " / \ | ? *. Each segment may be followed by one backslash that must not come
            // right after a dot. For example, C:\data\fw.bin passes; C:/data and data\fw.bin fail;
            // C:\dir.\fw.bin fails on the dot before the backslash.
            Regex pathRegex = new Regex(@"^[a-zA-Z]:\\(((?![<>:""/\\|?*]).)+((?<![.])\\)?)*$", RegexOptions.IgnoreCase);

            if (!pathRegex.IsMatch(filePath))
            {
                return false;
            }
            try
            {
                // GetFullPath resolves relative parts and normalizes the string. Any exception it
                // raises for a malformed path is logged, and the method returns false.
                string fullPath = System.IO.Path.GetFullPath(filePath);
                string rootPath = System.IO.Path.GetPathRoot(fullPath);
                if (!fullPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                // A plain substring test on the resolved path, so any two adjacent dots anywhere
                // in a segment name also cause rejection.
                if (fullPath.Contains(".."))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex);
                return false;
            }
            // True only when the pattern matched, the path resolved without an exception and
            // neither check above rejected it.
            return true;
        }

        /// <summary>
        /// RegisterValueChangeNotification registers display vcp value change notification for display.
        /// </summary>
        /// <param name="serialNumber">display serial number</param>
        /// <param name="callBack">Call back function reference</param>
        /// 
        public void RegisterValueChangeNotification(string serialNumber,MasterFunctionValueChange callBack)
        {
            lock (ValueChangeCallbackLock)
            {
                // Registration overwrites rather than adds. Only one serial and one callback are
                // kept, and a later call replaces both, including a callback set by an earlier
                // caller.
                SerialNumber = serialNumber;
                MasterFunctionValueChanged = callBack;
            }
        }
        #endregion
    }
}
