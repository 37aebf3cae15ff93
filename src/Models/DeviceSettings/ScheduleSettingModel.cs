/*
 * One weekly schedule entry: a name, a flag per weekday, start and end times as strings, an
 * enabled flag and an order. Attributes validate Start and End. IsDefault tells whether the entry
 * is still a blank placeholder.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Common;
using System.ComponentModel.DataAnnotations;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings
{
    public class ScheduleSettingModel
    {
        [Required(ErrorMessage = "Required")]
        public string Name { get; set; }
        public bool Sunday { get; set; }
        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }

        [Required(ErrorMessage = "Required")]
        public string Start { get; set; }
        [TimeRangeValidation]
        public string End { get; set; }
        public bool Enabled { get; set; }
        public int Order { get; set; }

        /// <summary>
        /// True only when no day is set and Start and End are both midnight in the same format. For
        /// example "00:00"/"00:00" with all days false gives true, but "00:00"/"00:00:00" gives
        /// false.
        /// </summary>
        public bool IsDefault() {
            var noDay = true;
            var dayProperties = new List<string>();
            dayProperties.Add("Sunday");
            dayProperties.Add("Monday");
            dayProperties.Add("Tuesday");
            dayProperties.Add("Wednesday");
            dayProperties.Add("Thursday");
            dayProperties.Add("Friday");
            dayProperties.Add("Saturday");
            foreach (var day in dayProperties) {
                // Reads each flag by property name through reflection, so the list strings must
                // match the property names exactly, or GetProperty returns null and this line
                // throws.
                var isDaySelected = (bool)typeof(ScheduleSettingModel).GetProperty(day).GetValue(this);
                if (isDaySelected) {
                    noDay = false;
                    break;
                }
            }

            if (((Start == "00:00" && End == "00:00" || Start == "00:00:00" && End == "00:00:00") && noDay))
            {
                return true;
            }

            return false;
        }
    }
}
