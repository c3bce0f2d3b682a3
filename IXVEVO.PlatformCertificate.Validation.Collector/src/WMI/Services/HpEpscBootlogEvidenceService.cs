using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Constants;
using IXVEVO.PlatformCertificate.Validation.Collector.WMI.Models;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Collector.WMI.Services;

/// <summary>
/// Service for retrieving IXVEVO EpSC Bootlog evidence through WMI BIOS interface.
/// </summary>
public class HpEpscBootlogEvidenceService : IWmiService<HpEpscBootlogEvidence>
{
    private readonly IWmiHelper _wmiHelper;
    private readonly IWmiManagementObjectService _wmiManagementObjectService;
    private readonly byte[] _nonce;

    /// <summary>
    /// Initializes a new instance of the <see cref="HpEpscBootlogEvidenceService"/> class.
    /// </summary>
    /// <param name="wmiHelper">The WMI helper service to use for WMI operations.</param>
    /// <param name="wmiManagementObjectService">The WMI management object service to use for WMI operations.</param>
    /// <param name="nonce">32-byte nonce provided by caller.</param>
    public HpEpscBootlogEvidenceService(IWmiHelper wmiHelper, IWmiManagementObjectService wmiManagementObjectService, byte[] nonce)
    {
        _wmiHelper = wmiHelper;
        _wmiManagementObjectService = wmiManagementObjectService;
        _nonce = nonce;
    }

    /// <summary>
    /// Retrieves IXVEVO EpSC Bootlog evidence from HP_BIOS WMI class.
    /// </summary>
    /// <returns>Complete hardware evidence for certificate validation</returns>
    /// <exception cref="EpscBootlogEvidenceValidationException">Thrown when evidence collection fails</exception>
    public HpEpscBootlogEvidence GetData()
    {
        try
        {
            byte[] evidenceData = GetEvidenceFromBios();
            
            return new HpEpscBootlogEvidence
            {
                Nonce = _nonce,
                EvidenceData = evidenceData
            };
        }
        catch (Exception ex)
        {
            // Every failure, including the service's own validation exceptions thrown below, is
            // rewrapped here, so only the message of the inner failure survives.
            throw EpscBootlogEvidenceValidationException.WmiOperationFailed(ex.Message);
        }
    }

    /// <summary>
    /// Retrieves raw evidence data from BIOS interface without parsing.
    /// </summary>
    /// <returns>Raw evidence data from BIOS</returns>
    /// <exception cref="EpscBootlogEvidenceValidationException">Thrown when evidence collection fails</exception>
    private byte[] GetEvidenceFromBios()
    {
        // Collection comes first so that a missing WMI class fails before any input is built.
        var mbo = GetManagementObjectCollection();

        byte[] inputData = PrepareInputData();

        Log.Debug("Preparing WMI call with input data length: {Length}", inputData.Length);
        
        // Get the first available instance (IXVEVO BIOS interface) - keep disposable ones in using blocks
        using var hpBiosInstance = mbo.Cast<ManagementObject>().FirstOrDefault() 
            ?? throw EpscBootlogEvidenceValidationException.WmiOperationFailed("No WMI instances found for IXVEVO BIOS interface");

        // Create the input parameters object using WMI helper - keep disposable ones in using blocks
        using var inputParams = _wmiHelper.CreateManagementClass(hpBiosInstance.Scope, HpEpscConstants.WmiInputClass);

        // Set input parameters through WMI helper
        _wmiHelper.SetPropertyValue(inputParams, "Sign", HpEpscConstants.WmiSignature);
        // The command value and command type are fixed protocol values sent to the firmware
        // method, and the input size must equal the length of the byte array passed with it.
        _wmiHelper.SetPropertyValue(inputParams, "Command", HpEpscConstants.EpscGetDeviceIdentityCommand);
        _wmiHelper.SetPropertyValue(inputParams, "CommandType", HpEpscConstants.StandardCommandType); // Set consistently to 0
        _wmiHelper.SetPropertyValue(inputParams, "Size", inputData.Length);
        _wmiHelper.SetPropertyValue(inputParams, "hpqBData", inputData);

        // Invoke BIOS method using WMI helper
        // The input object has to be wrapped in the method's own parameter object before
        // invocation; it cannot be passed directly.
        using var methodParams = _wmiHelper.GetMethodParameters(hpBiosInstance, HpEpscConstants.WmiMethodName);
        
        methodParams.SetPropertyValue("InData", inputParams);
        using var result = _wmiHelper.InvokeMethod(hpBiosInstance, HpEpscConstants.WmiMethodName, methodParams);

        if (result != null)
        {
            return ParseEvidenceResult(result);
        }

        throw EpscBootlogEvidenceValidationException.WmiOperationFailed("WMI method invocation returned null result");
    }

    private ICollection<ManagementBaseObject> GetManagementObjectCollection()
    {
        string scope = $@"\\{Environment.MachineName}\root\WMI";

        if (_wmiManagementObjectService != null)
        {
            return _wmiManagementObjectService.GetManagementBaseObjectsWithScope(HpEpscConstants.WmiTable, scope);
        }

        // Fallback to direct instantiation ONLY if the DI container passed a null service
        return new WmiManagementObjectService().GetManagementBaseObjectsWithScope(HpEpscConstants.WmiTable, scope);
    }

    /// <summary>
    /// Prepares input data for the EpSC bootlogevidence request.
    /// </summary>
    /// <returns>Prepared input data byte array</returns>
    private byte[] PrepareInputData()
    {
        // Create request: 1 byte request type + 32 byte nonce
        byte[] inputData = new byte[1 + HpEpscConstants.NonceSize];
        // Layout is one request-type byte followed by exactly 32 nonce bytes, giving 33 bytes; a
        // nonce shorter than 32 bytes makes Array.Copy throw.
        inputData[0] = HpEpscConstants.InputDataPrefix;
        Array.Copy(_nonce, 0, inputData, 1, HpEpscConstants.NonceSize);

        return inputData;
    }

    /// <summary>
    /// Parses the evidence result from the raw WMI response, preserving the full BIOS block.
    /// </summary>
    /// <remarks>
    /// - Do NOT strip trailing nulls - evidence data like certificates may contain legitimate null bytes
    /// - The application-layer parser must handle length validation and extraction
    /// </remarks>
    /// <param name="result">WMI method result</param>
    /// <returns>Full evidence data byte array from BIOS</returns>
    private static byte[] ParseEvidenceResult(ManagementBaseObject result)
    {
        // Get the OutData object which contains the actual response
        if (result["OutData"] is not ManagementBaseObject outData)
        {
            throw EpscBootlogEvidenceValidationException.WmiOperationFailed($"OutData is not a ManagementBaseObject. Type: {result["OutData"]?.GetType().Name ?? "null"}");
        }

        // Check return code - this is critical!
        uint returnCode = outData["rwReturnCode"] as uint? ?? 0u;
        if (returnCode != 0)
        {
            throw EpscBootlogEvidenceValidationException.WmiOperationFailed($"IXVEVO EpSC BIOS operation failed with return code 0x{returnCode:X} ({returnCode})");
        }
        
        byte[] biosData = outData["Data"] as byte[];
        
        if (biosData == null || biosData.Length == 0)
        {
            throw EpscBootlogEvidenceValidationException.WmiOperationFailed("No evidence data returned from BIOS interface");
        }

        // Preserve the full BIOS block as-is, even if it contains trailing nulls
        // The application-layer parser is responsible for computing the actual data length
        int fullDataLength = Math.Min(biosData.Length, HpEpscConstants.MaxEvidenceDataSize);
        byte[] result_data = new byte[fullDataLength];
        Array.Copy(biosData, result_data, fullDataLength);

        return result_data;
    }
}
