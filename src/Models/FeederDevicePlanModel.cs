/*
 * Adds no members to DevicePlanModel and only gives feeder plans their own type.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models
{
    public class FeederDevicePlanModel : DevicePlanModel
    {
    }
}
