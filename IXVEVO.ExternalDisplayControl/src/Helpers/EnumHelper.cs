/*
 * Maps enum values to and from text, preferring a member's DescriptionAttribute over its name.
 */
using System;
using System.ComponentModel;

namespace IXVEVO.ExternalDisplayControl.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// Matching ignores case. A field with a Description matches only that text, and a field
        /// without one matches its name. The first hit in reflection order wins. No hit, or a null
        /// description, returns default(T), which need not be a declared member.
        /// </summary>
        public static T GetValueFromDescription<T>(string description) where T : Enum
        {
            foreach (var field in typeof(T).GetFields())
            {
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description.Equals(description, StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
                else
                {
                    if (field.Name.Equals(description, StringComparison.OrdinalIgnoreCase))
                    {
                        return (T)field.GetValue(null);
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Combined flags or undefined numbers have no field named by ToString, so GetField returns
        /// null and the ToString text is returned.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            if (field != null)
            {
                var x = (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
                if (x != null)
                {
                    return x.Description;
                }
            }
            return value.ToString();
        }
    }
}
