using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Exceptions
{
    /// <summary>
    /// Provides utilities to retrieve descriptions for ErrorCodes enum values.
    /// </summary>
    public static class ErrorCatalog
    {
        /// <summary>
        /// Gets the description associated with an ErrorCodes enum value.
        /// </summary>
        /// <param name="code">The ErrorCodes enum value to retrieve the description for.</param>
        /// <returns>The description string if found; otherwise, the enum name as a string.</returns>
        public static string GetMessage(ErrorCodes code)
        {
            // Looks up the field by enum name. A value not defined in the enum has no field, and
            // GetField returns null.
            var descriptionAttr = (DescriptionAttribute[])typeof(ErrorCodes)
                .GetField(code.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), false);

            // Falls back to the enum name when no Description attribute is present.
            if (descriptionAttr.Length == 0) return code.ToString();

            return descriptionAttr[0].Description;
        }

        public static string GetCode(ErrorCodes code)
        {
            // Returns the numeric value, for example a code of 1001 becomes "1001".
            return ((int)code).ToString();
        }
    }
}
