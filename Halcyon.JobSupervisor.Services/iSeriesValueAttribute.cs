/*
 * Lets enum members carry a string, read back by reflection: GetValue finds the field named by the
 * value's ToString and returns its attribute's Value, or an empty string.
 */
using System;

namespace Halcyon.JobSupervisor.Services
{

    public class iSeriesValueAttribute : System.Attribute
    {
        string storedValue;
        public String Value
        {
            get { return storedValue; }
            private set { storedValue = value; }
        }
        public iSeriesValueAttribute(String value)
        {
            this.Value = value;
        }

        public static String GetValue(Enum @enum)
        {
            string result = "";

            if (@enum != null)
            {
                // A combined flags value formats as "A, B" and an undefined one as a number, so
                // neither matches a field and the result stays empty.
                System.Reflection.FieldInfo fieldInfo = @enum.GetType().GetField(@enum.ToString());
                if (fieldInfo != null)
                {
                    iSeriesValueAttribute[] attribs = (iSeriesValueAttribute[])fieldInfo.GetCustomAttributes(typeof(iSeriesValueAttribute), false);
                    if (attribs != null && attribs.Length > 0)
                    {
                        result = attribs[0].Value;
                    }
                }
            }

            return result;
        }
    }
}
