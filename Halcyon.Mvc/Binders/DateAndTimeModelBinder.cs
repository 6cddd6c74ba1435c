using System;
using System.Web.Mvc;

namespace Halcyon.Mvc.Binders
{
    /// <summary>
    /// Binds one DateTime from separate form values: a date and a time, or year, month, day, hour,
    /// minute and second. Each property names the value to read, prefixed by the model's name when
    /// the form has it so.
    /// </summary>
    public class DateAndTimeModelBinder : IModelBinder
    {
        public string Date { get; set; }
        public string Time { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public string Day { get; set; }
        public string Hour { get; set; }
        public string Minute { get; set; }
        public string Second { get; set; }

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            DateTime? date = Read<DateTime>(bindingContext, Date);
            DateTime? time = Read<DateTime>(bindingContext, Time);

            if (date == null && Year != null)
                date = new DateTime(Read<int>(bindingContext, Year) ?? 1, Read<int>(bindingContext, Month) ?? 1, Read<int>(bindingContext, Day) ?? 1);
            if (time == null && Hour != null)
                time = DateTime.MinValue.Add(new TimeSpan(Read<int>(bindingContext, Hour) ?? 0, Read<int>(bindingContext, Minute) ?? 0, Read<int>(bindingContext, Second) ?? 0));

            if (date == null && time == null)
                return null;

            return (date ?? DateTime.MinValue).Date + (time ?? DateTime.MinValue).TimeOfDay;
        }

        private static T? Read<T>(ModelBindingContext bindingContext, string key) where T : struct
        {
            if (string.IsNullOrEmpty(key))
                return null;

            var result = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + "." + key) ?? bindingContext.ValueProvider.GetValue(key);
            if (result == null || string.IsNullOrEmpty(result.AttemptedValue))
                return null;

            bindingContext.ModelState.SetModelValue(key, result);
            return (T?)result.ConvertTo(typeof(T));
        }
    }
}
