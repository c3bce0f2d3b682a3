/*
 * Reports whether a component class string exactly matches one of three listed values; null or any
 * other string gives false.
 */
namespace IXVEVO.PlatformCertificate.Validation.Commons.Utilities
{
    public static class ComponentClassUtility
    {
        public static bool IsCellularAdapter(string? componentClassValue)
        {
            return componentClassValue is "00090007" ||
                   componentClassValue is "00090008" ||
                   componentClassValue is "00090009";
        }
    }
}
