/*
 * Model binder attribute that, when placed on an action parameter, makes MVC bind it with a
 * DateAndTimeModelBinder configured from the attribute's string arguments. Each constructor fills
 * a different set of the binder's properties: only date and time, only the six separate parts, or
 * all eight.
 */
using System.Web;
using System.Web.Mvc;

namespace Halcyon.Mvc.Binders
{
    public class DateAndTimeAttribute : CustomModelBinderAttribute
    {
        /// <summary>
        /// Built once per attribute instance and returned unchanged by every GetBinder call.
        /// </summary>
        readonly IModelBinder _binder;

        public DateAndTimeAttribute(string date, string time)
        {
            _binder = new DateAndTimeModelBinder { Date = date, Time = time };
        }

        public DateAndTimeAttribute(string year, string month, string day, string hour, string minute, string second)
        {
            _binder = new DateAndTimeModelBinder
            {
                Day = day,
                Month = month,
                Year = year,
                Hour = hour,
                Minute = minute,
                Second = second
            };
        }

        public DateAndTimeAttribute(string date, string time, string year, string month, string day, string hour, string minute, string second)
        {
            _binder = new DateAndTimeModelBinder
            {
                Day = day,
                Month = month,
                Year = year,
                Hour = hour,
                Minute = minute,
                Second = second,
                Date = date,
                Time = time
            };
        }

        public override IModelBinder GetBinder()
        {
            return _binder;
        }
    }
}
