namespace Halcyon.Misc
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>
    /// Reads what an enum value's attributes say of it.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The value's Description attribute, or its name when it has none.
        /// </summary>
        public static String GetEnumDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute[] attributes = field == null ? new DescriptionAttribute[0] : (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);

            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }
    }
}
