/*
 * Floats match when their difference is strictly below tolerance; NaN never matches.
 */
using System;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public static class FloatUtility
    {
        public static bool FloatEquals(float a, float b, float tolerance = 0.0000001f)
        {
            return Math.Abs(a - b) < tolerance;
        }
    }
}
