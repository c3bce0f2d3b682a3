/*
 * Reads and checks serial-number and product-number pairs, either from a text file with one
 * "SerialNumber;ProductNumber" per line or as a single pair passed in. BuildDeviceList rejects the
 * whole file when it is missing, empty or too long, then sorts each line into valid devices or
 * invalid entries with a reason. ValidateDevicePair does the same for one pair. Both end in
 * ValidateSingleDevice, which applies the two patterns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IXVEVO.PlatformCertificate.Validation.Commons.Exceptions;
using IXVEVO.PlatformCertificate.Validation.Parser.Models;
using Serilog;

namespace IXVEVO.PlatformCertificate.Validation.Parser.Utilities
{
    public static class OssDeviceUtility
    {
        /// <summary>
        /// Counts only non-blank lines, so 50 entries plus any number of blank lines pass.
        /// </summary>
        private const int LineLimit = 50;
        /// <summary>
        /// Exactly ten ASCII letters or digits.
        /// </summary>
        private const string RegexPatternSN = "^[A-Za-z0-9]{10}$";
        /// <summary>
        /// Six or seven letters or digits, optionally followed by '#' and three more, e.g. "AB1234"
        /// or "AB12345#X1Y".
        /// </summary>
        private const string RegexPatternPN = @"^[A-Za-z0-9]{6,7}(#[A-Za-z0-9]{3}){0,1}$";

        public static (List<OssDeviceData> ValidDevices, List<(string Line, string Reason)> InvalidEntries) BuildDeviceList(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterValue), $"The file '{filePath}' does not exist.").ToString(), filePath);
            }

            // Whitespace-only lines are removed before counting and parsing, so they never appear
            // as invalid entries.
            var lines = File.ReadAllLines(filePath).Where(l => !string.IsNullOrWhiteSpace(l)).ToArray();

            if (lines.Length == 0)
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterFormat), "The file is empty. At least one line with 'SerialNumber;ProductNumber' is required.").ToString());
            }

            if (lines.Length > LineLimit)
            {
                throw new ArgumentException(new ErrorInstance(ErrorCatalog.GetCode(ErrorCodes.InvalidParameterFormat), $"File exceeds the maximum limit of {LineLimit} lines.").ToString());
            }

            var validDevices = new List<OssDeviceData>();
            var invalidEntries = new List<(string Line, string Reason)>();
            var seenPairs = new HashSet<string>();

            // Checks run in this order: field count, empty fields, duplicate, then format. The
            // first failure records the original line with its reason and moves to the next line.
            foreach (var line in lines)
            {
                var parts = line.Split(';');
                // A line with no ';' or with more than one fails here, e.g. "a;b;c" gives three
                // parts.
                if (parts.Length != 2)
                {
                    Log.Warning("Line '{Line}' is not in the correct format. Expected format: SerialNumber;ProductNumber. Skipping this line.", line);
                    invalidEntries.Add((line, "Line is not in the correct format. Expected format: SerialNumber;ProductNumber."));
                    continue;
                }

                var serialNumber = parts[0].Trim();
                var productNumber = parts[1].Trim();

                if (string.IsNullOrEmpty(serialNumber) || string.IsNullOrEmpty(productNumber))
                {
                    Log.Warning("Missing SerialNumber or ProductNumber in line: '{Line}'. Skipping this line.", line);
                    invalidEntries.Add((line, "Missing SerialNumber or ProductNumber."));
                    continue;
                }

                // The key uses trimmed values and is case-sensitive, so " A;B" repeats "A;B" but
                // "a;B" does not; since this runs before the format check, a second copy of a
                // malformed line is reported as a duplicate.
                var uniqueKey = $"{serialNumber}|{productNumber}";
                if (!seenPairs.Add(uniqueKey))
                {
                    Log.Warning("Duplicate entry found for SerialNumber: {SerialNumber}, ProductNumber: {ProductNumber}. Skipping duplicate.", serialNumber, productNumber);
                    invalidEntries.Add((line, $"Duplicate entry for SerialNumber: {serialNumber}, ProductNumber: {productNumber}."));
                    continue;
                }

                var (validDevice, errorReason) = ValidateSingleDevice(serialNumber, productNumber);
                if (validDevice != null)
                {
                    validDevices.Add(validDevice);
                }
                else
                {
                    invalidEntries.Add((line, errorReason!));
                }
            }

            return (validDevices, invalidEntries);
        }

        /// <summary>
        /// Null inputs become empty strings, which fail the patterns; the error rebuilds the pair
        /// as "sn;pn", the same form as a file line.
        /// </summary>
        public static (OssDeviceData? Device, (string Entry, string Reason)? Error) ValidateDevicePair(string serialNumber, string productNumber)
        {
            var trimmedSerialNumber = serialNumber?.Trim() ?? string.Empty;
            var trimmedProductNumber = productNumber?.Trim() ?? string.Empty;

            var (validDevice, errorReason) = ValidateSingleDevice(trimmedSerialNumber, trimmedProductNumber);
            if (validDevice == null)
            {
                return (null, ($"{trimmedSerialNumber};{trimmedProductNumber}", errorReason!));
            }

            return (validDevice, null);
        }

        /// <summary>
        /// Returns exactly one of a device or a reason, which is why callers can use the reason
        /// with the null-forgiving operator.
        /// </summary>
        private static (OssDeviceData?, string?) ValidateSingleDevice(string sn, string pn)
        {
            if (!Regex.IsMatch(sn, RegexPatternSN) || !Regex.IsMatch(pn, RegexPatternPN))
            {
                Log.Warning("SerialNumber '{SerialNumber}' or ProductNumber '{ProductNumber}' does not match the required format.", sn, pn);
                return (null, $"SerialNumber: {sn} or ProductNumber: {pn} does not match the required format.");
            }

            return (new OssDeviceData { SerialNumber = sn, ProductNumber = pn }, null);
        }
    }
}
