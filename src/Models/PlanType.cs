namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class PlanType
    {
        /// <summary>
        /// Plan type codes are single letters, and compared values must match them exactly.
        /// </summary>
        public const string Video = "L";//Plan includes images but multiple video one 
        public const string FEEDER = "F";//Plan only for utility Feeder 
    }
}
