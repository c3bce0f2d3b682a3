using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Linq;
using IXVEVO.PlatformCertificate.Validation.Commons.Utilities;
using IXVEVO.PlatformCertificate.Validation.Epsc.Constants;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;
using IXVEVO.PlatformCertificate.Validation.Epsc.Models.EpscReports;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Utilities
{
    /// <summary>
    /// Internal utilities used by the EpSC Bootlog validation workflow.
    /// </summary>
    internal static class EpscBootlogValidationUtilities
    {
        /// <summary>
        /// Compares a byte array and optionally records a validation failure.
        /// </summary>
        internal static bool CompareByteArray(EpscBootloaderEvidenceReport report, string failureName, byte[] actual, byte[] expected)
        {
            // A null actual value counts as a mismatch, and the fixed-time comparison keeps digest
            // checks from revealing how many leading bytes matched.
            if (actual == null || !ByteUtility.FixedTimeEquals(actual, expected))
            {
                AddFailure(report, failureName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares a single byte and optionally records a validation failure.
        /// </summary>
        internal static bool CompareSingleByte(EpscBootloaderEvidenceReport report, string failureName, byte actual, byte expected)
        {
            if (actual != expected)
            {
                AddFailure(report, failureName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a test failure and marks the report as failed.
        /// </summary>
        internal static void AddFailure(this EpscBootloaderEvidenceReport report, string failureName)
        {
            // Without a name there is nothing to record, so the report keeps its passed flag even
            // when the caller saw a mismatch.
            if (string.IsNullOrEmpty(failureName))
            {
                return;
            }

            // Each test name is listed once even when several checks report the same failure.
            if (!report.FailedTests.Contains(failureName))
            {
                report.FailedTests.Add(failureName);
            }

            // This flag only ever goes from true to false here; nothing in these helpers sets it
            // back.
            report.AllTestsPassed = false;
        }

        /// <summary>
        /// Adds a skipped test name if it is not already present.
        /// </summary>
        internal static void AddSkippedTest(this ICollection<string> skippedTests, string testName)
        {
            // Empty names and duplicates are ignored, so the skipped list works like a set.
            if (!string.IsNullOrEmpty(testName) && !skippedTests.Contains(testName))
            {
                skippedTests.Add(testName);
            }
        }

        /// <summary>
        /// Gets a friendly description for a known public key digest.
        /// </summary>
        internal static string GetPublicKeyDescription(string digestHex)
        {
            // The lookup key must match how the table stores digests, presumably uppercase hex as
            // produced by the helpers in EpscCommonUtility.
            return EpscBootlogExpectedValues.KnownPublicKeys.TryGetValue(digestHex, out var description)
                ? description
                : "Unknown public key";
        }


    }
}
