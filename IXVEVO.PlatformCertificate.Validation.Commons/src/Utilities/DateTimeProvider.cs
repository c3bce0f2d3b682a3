/*
 * Returns the current UTC time through the IDateTimeProvider interface.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime Now => DateTime.UtcNow;
    }
}
