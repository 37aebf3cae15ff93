/*
 * One support channel: display labels, type, weekday and weekend hours as text, and whether its
 * button is enabled.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class SupportScheduleModel
    {
        public string DisplaySupportType { get; set; } = string.Empty;
        public string DisplayButtonText { get; set; } = string.Empty;
        public string SupportType { get; set; } = string.Empty;
        public string WeekdayHours { get; set; } = string.Empty;
        public string WeekendHours { get; set; } = string.Empty;
        public bool ButtonEnable { get; set; }
    }
}
