/*
 * Fills an object from one XML element: every field tagged [XMLProperty("name")] takes the value of
 * the element's attribute of that name, or else the text of its child element of that name
 * (<server id="1" .../> and <server><id>1</id></server> read alike). Values are converted to the
 * field's type (numbers in invariant culture, enums by name or number); a field with no value in
 * the element keeps its default.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security;

namespace Engine
{
    public class XMLSerializeUtil
    {
        public static void WriteToObject(object target, SecurityElement element)
        {
            if (target == null || element == null)
                return;

            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                XMLPropertyAttribute prop = Attribute.GetCustomAttribute(field, typeof(XMLPropertyAttribute)) as XMLPropertyAttribute;
                if (prop == null)
                    continue;

                string value = element.Attribute(prop.property);
                if (value == null)
                {
                    SecurityElement child = element.SearchForChildByTag(prop.property);
                    if (child != null)
                        value = child.Text ?? string.Empty;
                }
                if (value == null)
                    continue;

                field.SetValue(target, ConvertValue(value, field.FieldType));
            }
        }

        private static object ConvertValue(string value, Type type)
        {
            if (type == typeof(string))
                return value;
            value = value.Trim();
            if (type.IsEnum)
                return Enum.Parse(type, value, true);
            if (type == typeof(bool))
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            if (value.Length == 0)
                return Activator.CreateInstance(type);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
