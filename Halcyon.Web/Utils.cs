using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;

namespace Halcyon.Web {
    public static class Utils {
        public static void MessageBox(Page APage, string AMessage) {
            // The message is JavaScript-string encoded so quotes or line breaks in it cannot end
            // the alert literal early.
            string vScript = "<script language=JavaScript>alert('" + HttpUtility.JavaScriptStringEncode(AMessage) + "')</script>";
            // Only one alert is registered per page; later calls in the same request are ignored.
            if (!APage.ClientScript.IsStartupScriptRegistered("MessageBox")) {
                APage.ClientScript.RegisterStartupScript(APage.GetType(), "MessageBox", vScript);
            }
        }
        public static string GetEnumDesc(Enum e) {
            // Looks up the field named by ToString, so a combined flags value or an undefined
            // number finds no field and its text is returned as it is.
            var vField = e.GetType().GetField(e.ToString());
            if (vField == null)
                return e.ToString();
            var vAttributes = (DescriptionAttribute[])vField.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Without a Description attribute the plain enum name is returned.
            if (vAttributes.Length > 0) {
                return vAttributes[0].Description;
            }
            else
                return e.ToString();
        }
    }
}
