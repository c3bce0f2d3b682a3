/*
 * Returns the DescriptionAttribute text of an enum value, or the value's name when that member has
 * no such attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

public static class EnumExtensions
{
    public static string GetDescription(this Enum value)
    {
       var field = value.GetType().GetField(value.ToString());

       DescriptionAttribute attribute = field.GetCustomAttribute<DescriptionAttribute>();

        return attribute == null ? value.ToString() : attribute.Description;
    }
}
