/*
 * Supplies the current time through an interface so callers can substitute a fixed clock.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public interface IDateTimeProvider
    {
        DateTime Now { get; }
    }
}
