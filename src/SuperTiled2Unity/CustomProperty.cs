/*
 * Holds one serializable name, type and value string triple, with helpers that find a property in
 * a list by name, ignoring case, and read its value as a bool.
 */
using System;
using System.Collections.Generic;

namespace SuperTiled2Unity
{
    [Serializable]
    public class CustomProperty
    {
        public string m_Name;
        public string m_Type;
        public string m_Value;

        public bool IsEmpty { get { return String.IsNullOrEmpty(m_Name); } }
    }

    public static class CustomPropertyExtensions
    {
        public static bool TryGetProperty(this List<CustomProperty> list, string propertyName, out CustomProperty property)
        {
            if (list != null)
            {
                // Find returns the first match or null, so with duplicate names the earliest entry
                // wins.
                property = list.Find(p => String.Equals(p.m_Name, propertyName, StringComparison.OrdinalIgnoreCase));
                return property != null;
            }

            property = null;
            return false;
        }

        public static bool GetValueAsBool(this CustomProperty property)
        {
            // Only "1" or "true" in any case counts as true; "yes" or "0" gives false.
            if (property.m_Value.Equals("1"))
                return true;

            if (property.m_Value.Equals("true", StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }
    }
}
