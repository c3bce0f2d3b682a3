/*
 * Turns a check outcome into a report value: true when passed, false when failed, and otherwise
 * the caller's skip message, so one report field holds either a result or the reason it was
 * skipped.
 */
using IXVEVO.PlatformCertificate.Validation.Epsc.Models;

namespace IXVEVO.PlatformCertificate.Validation.Epsc.Utilities
{
    internal static class ValidationCheckOutcomeExtensions
    {
        internal static object ToReportValue(this ValidationCheckOutcome outcome, string skipMessage)
        {
            switch (outcome)
            {
                case ValidationCheckOutcome.Passed:
                    return true;

                case ValidationCheckOutcome.Failed:
                    return false;

                case ValidationCheckOutcome.Skipped:
                // Values outside the named cases, such as an integer cast to the enum, also return
                // the skip message instead of throwing.
                default:
                    return skipMessage;
            }
        }
    }
}
