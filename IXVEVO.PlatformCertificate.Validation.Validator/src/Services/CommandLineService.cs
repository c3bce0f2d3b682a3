/*
 * Turns the program's argument array into a CommandLineData in one left-to-right pass. Each
 * argument, with its leading dashes trimmed and its case ignored, is matched against a fixed set
 * of command and option names. Options that take a value consume the next argument through the
 * local Value function, and TpmCertificateChain consumes a run of arguments through Values; both
 * do so by advancing the shared loop index. An unknown name, a missing value or a non-hex nonce
 * raises an ArgumentException with an InvalidParameterValue code. An option given twice keeps its
 * last value.
 */
using System;
using System.Collections.Generic;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Validator.Models;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Services;

/// <summary>
/// Parses "-Name value" options (one or two leading dashes, any case). Commands are named as
/// CommandLineData's flags, options as the cmdlets' parameters; -Verbose is read by the program.
/// </summary>
public class CommandLineService : ICommandLineService
{
    /// <inheritdoc/>
    public CommandLineData GetCommandLineData(string[] args)
    {
        var data = new CommandLineData();
        for (var i = 0; i < args.Length; i++)
        {
            // Only the dashes are trimmed, so "--Ica", "-ica" and even a bare "ica" all reach the
            // same case. A value that itself starts with a dash is still taken as the value by
            // Value.
            var name = args[i].TrimStart('-');
            // Reads the value that follows the option; a missing value is an error.
            string Value() => i + 1 < args.Length ? args[++i] : throw Invalid($"Option '{args[i]}' needs a value.");

            switch (name.ToLowerInvariant())
            {
                // Commands: CommandLineData's flags
                case "getplatformdata": data.GetPlatformData = true; break;
                case "getplatformcertificatedata": data.GetPlatformCertificateData = true; break;
                case "validateplatformcertificate": data.ValidatePlatformCertificate = true; break;
                case "validatecertificatechain": data.IsValidateCertificateChainPresent = true; break;
                case "validatetpmcredentials": data.IsValidateTpmCredentialsPresent = true; break;
                case "getepsccerts": data.GetEpscCerts = true; break;
                case "getepscbootlogevidence": data.GetEpscBootlogEvidence = true; break;
                case "validateepscbootlogevidence": data.ValidateEpscBootlogEvidence = true; break;
                case "getmultipleplatformcertificates": data.GetMultiplePlatformCertificates = true; break;

                // Options: the cmdlets' parameters
                case "platformcertificate": data.PlatformCertificate = Value(); break;
                case "uselocalplatformcertificate": data.UseLocalPlatformCertificate = true; break;
                case "noinstallplatformcertificate": data.NoInstallPlatformCertificate = true; break;
                case "ica": data.IcaCertificate = Value(); break;
                case "useonlinecertificatechain": data.UseOnlineCertificateChain = true; break;
                case "validaterevocation": data.ValidateRevocation = true; break;
                case "useossintegration": data.UseOssIntegration = true; break;
                case "url": data.OssUrl = Value(); break;
                case "clientid": data.OssClientId = Value(); break;
                case "clientsecret": data.OssClientSecret = Value(); break;
                case "cabfile": data.CabFile = Value(); break;
                // Example: "-TpmCertificateChain a.cer b.cer -Verbose" gives [a.cer, b.cer] and
                // leaves i on b.cer, so the loop's i++ lands on -Verbose. With no file after the
                // option, the list is empty rather than an error.
                case "tpmcertificatechain": data.TpmCertificateChain = Values(args, ref i); break;
                case "infile": data.EpscInFile = Value(); break;
                case "outfile": data.EpscOutFile = Value(); break;
                // The nonce must be an even-length hex string. Convert.FromHexString rejects odd
                // lengths and non-hex characters with a FormatException, which ParseHex turns into
                // an ArgumentException.
                case "nonce": data.EpscNonce = ParseHex(Value()); break;
                case "uuid": data.Uuid = Value(); break;
                case "nohpepsccerts": data.NoEpscCerts = true; break;
                case "purchaseorder":
                case "po": data.PurchaseOrder = Value(); break;
                case "serialnumber": data.SerialNumber = Value(); break;
                case "productnumber": data.ProductNumber = Value(); break;
                case "listfile": data.ListFile = Value(); break;
                case "outputfolder": data.OutputFolder = Value(); break;

                // Files the cmdlets take as objects
                case "epscevidencefilepath": data.EpscEvidenceFilepath = Value(); break;
                case "epsccertsfilepath": data.EpscCertsFilepath = Value(); break;
                // Accepted and ignored here because Program reads it before parsing to set up
                // logging.
                case "verbose": break;
                default: throw Invalid($"Unknown option '{args[i]}'.");
            }
        }

        return data;
    }

    /// <summary>
    /// Takes every following argument up to the next option.
    /// </summary>
    private static List<string> Values(string[] args, ref int i)
    {
        var values = new List<string>();
        while (i + 1 < args.Length && !args[i + 1].StartsWith('-'))
        {
            values.Add(args[++i]);
        }

        return values;
    }

    private static byte[] ParseHex(string hex)
    {
        try
        {
            return Convert.FromHexString(hex);
        }
        catch (FormatException)
        {
            throw Invalid($"Nonce '{hex}' is not a hex string.");
        }
    }

    private static ArgumentException Invalid(string message)
    {
        return new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterValue), message).ToString());
    }
}
