/*
 * A plan type code plus an unlimited flag.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class PelsavanPlan
    {
        public string Type { get; set; }
        public bool IsUnlimited { get; set; }
    }
}
