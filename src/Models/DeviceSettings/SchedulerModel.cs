/*
 * Wraps a collection of schedule entries. Schedules is null until assigned.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings
{
    public class SchedulerModel
    {
        public ICollection<ScheduleSettingModel> Schedules { get; set; }
    }
}
