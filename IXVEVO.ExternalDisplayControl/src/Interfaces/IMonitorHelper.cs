/*
 * Gives central access to connected monitors: a shared monitor list, lookups by serial number, and
 * reads and writes of VCP features. Features come in continuous forms (an int value, often with
 * its maximum) and non-continuous forms (a VCPSubFunction or a list of them). Most operations
 * appear twice, once returning a bool and once returning a VCPErrorCode, and several can be
 * addressed either by serial number or by a MonitorInfo the caller already holds. The interface
 * also carries the firmware server base URL and a brightness maximum, and takes a callback for
 * value changes.
 */
using IXVEVO.ExternalDisplayControl.Enumerations;
using IXVEVO.ExternalDisplayControl.Model;
using IXVEVO.ExternalDisplayControl.Utilities;
using System;
using System.Collections.Generic;

namespace IXVEVO.ExternalDisplayControl.Interfaces
{
    /// <summary>
    /// Monitor lookup and VCP feature reads and writes by serial number (MonitorHelper).
    /// </summary>
    public interface IMonitorHelper
    {
        UriBuilder BaseFtpUrl { get; set; }
        int BrightnessMaxValue { get; set; }
        List<MonitorInfo> MonitorListDetails { get; set; }
        bool GetContinuousVCPFeatureValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value);
        /// <summary>
        /// Same read as the overload above, also handing back the maximum value for the feature.
        /// </summary>
        bool GetContinuousVCPFeatureValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value, out int maxValue);
        VCPErrorCode GetContinuousVCPFeatureValueWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value, out int maxValue);
        VCPErrorCode GetContinuousVCPFeatureWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out int value);
        string GetDisplayName(string serialNumber);
        bool GetMonitorInfo(string serialNumber, out MonitorInfo monitorInfo);
        VCPErrorCode GetNonContinuousVCPFeatureListWithErrorCode(string serialNumber, VCPMasterFunction vCPMasterFunction, out List<VCPSubFunction> vcpSubFunction);
        bool GetNonContinuousVCPFeatureValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        VCPErrorCode GetNonContinuousVCPFeatureWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Works on a single sub code byte and is not tied to any monitor or serial number.
        /// </summary>
        int GetReadBitOfSubCode(byte subCodeByte);
        bool GetSupportedVCPSubFunction(string serialNumber, VCPMasterFunction vcpMasterFunction, out List<VCPSubFunction> vcpSubFunction);
        bool GetVCPFeatureMaximumValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int maximumValue);
        bool GetVCPFeatureTwoByteMaximumValue(string serialNumber, VCPMasterFunction vcpMasterFunction, out int maximumValue);
        VCPErrorCode GetVCPFeatureTwoByteMaximumValueWithErrorCode(string serialNumber, VCPMasterFunction vcpMasterFunction, out int currentValue, out int maximumValue);
        /// <summary>
        /// These two take the master function first and then a MonitorInfo, instead of a serial
        /// number.
        /// </summary>
        bool GetVCPFeatureValue(VCPMasterFunction vcpMasterFunction, MonitorInfo monitorInfo, out int currentValue);
        VCPErrorCode GetVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, MonitorInfo monitorInfo, out int currentValue);
        /// <summary>
        /// The callback type is nested in MonitorHelper, so anyone implementing or calling this
        /// interface depends on that class.
        /// </summary>
        void RegisterValueChangeNotification(string serialNumber, MonitorHelper.MasterFunctionValueChange callBack);
        void SetBaseFtpUrlPath();
        /// <summary>
        /// Setters take the master function first and the serial number second, the reverse of the
        /// getters, so positional arguments are easy to swap.
        /// </summary>
        bool SetContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, string serialNumber, int value);
        VCPErrorCode SetContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, string serialNumber, int value);
        bool SetNonContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, string serialNumber, VCPSubFunction vcpSubFunction);
        /// <summary>
        /// Differs from the overload above only by taking a MonitorInfo after the sub function
        /// instead of a serial number.
        /// </summary>
        bool SetNonContinuousVCPFeatureValue(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, MonitorInfo monitorInfo);
        VCPErrorCode SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, string serialNumber, VCPSubFunction vcpSubFunction);
        VCPErrorCode SetNonContinuousVCPFeatureValueWithErrorCode(VCPMasterFunction vcpMasterFunction, VCPSubFunction vcpSubFunction, MonitorInfo monitorInfo);
        bool ValidateFilePath(string filePath);
    }
}
