/*
 * Turns an enum value into display text: the first DescriptionAttribute's text, else the value's
 * name, else an empty string.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace IXVEVO.PlatformCertificate.Certificate.Creator.Extensions;

public static class EnumExtensions
{
    public static string GetDescription(this Enum enumValue)
    {
        var field = enumValue.GetType().GetField(enumValue.ToString());
        // Undefined numeric values and combined flags have no field with that name, so GetField
        // returns null.
        if (field == null)
        {
            return string.Empty;
        }

        var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
        return attributes.Length == 0
            ? enumValue.ToString()
            : attributes[0].Description;
    }
}
