/*
 * Exposes the local system clock as Now through the injectable IDateTimeService.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class DateTimeService : IDateTimeService
    {
        public DateTime Now
        {
            get { return DateTime.Now; }
        }
    }
}
