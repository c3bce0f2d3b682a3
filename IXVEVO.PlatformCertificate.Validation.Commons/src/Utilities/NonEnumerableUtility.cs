/*
 * Equality where two default values match; otherwise expected.Equals decides, so a null expected
 * against a non-null actual is false.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public static class NonEnumerableUtility
    {
        public static bool IsEqual<T>(T expected, T? actual)
        {
            if (Equals(expected, default(T)) && Equals(actual, default(T)))
            {
                return true;
            }

            return expected?.Equals(actual) ?? false;
        }
    }
}
