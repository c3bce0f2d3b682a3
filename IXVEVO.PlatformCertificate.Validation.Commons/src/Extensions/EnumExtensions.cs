/*
 * Returns an enum value's DescriptionAttribute text. If the value has no matching named field or
 * no attribute, it returns the value's name instead.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace IXVEVO.PlatformCertificate.Validation.Commons.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(Enum value) =>
            value.GetType().GetField(value.ToString())?
                .GetCustomAttribute<DescriptionAttribute>()
                ?.Description ??
                value.ToString();
    }
}
