/*
 * Summarises a batch of device download results, counting the total, succeeded and failed entries
 * once when constructed.
 */
using System.Collections.Generic;
using System.Linq;

namespace IXVEVO.PlatformCertificate.Validation.Validator.Models
{
    public class MultiplePlatformCertificatesResult
    {
        public MultiplePlatformCertificatesResult(IEnumerable<DeviceDownloadResult> results)
        {
            // The sequence is stored as given and enumerated three times here; a lazily evaluated
            // query is re-run for each count.
            Results = results;
            TotalRequested = results.Count();
            TotalSucceeded = results.Count(r => r.IsSuccess);
            TotalFailed = results.Count(r => !r.IsSuccess);
        }

        public int TotalRequested { get; }
        public int TotalSucceeded { get; }
        public int TotalFailed { get; }
        public IEnumerable<DeviceDownloadResult> Results { get; }
    }
}
