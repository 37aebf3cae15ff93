using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class DeviceSubscriptionModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        // IsUnlimited is read through PelsavanPlan, so a subscription without a plan fails to map.
        TypeAdapterConfig<ActiveModemSubscription, DeviceSubscriptionModel>.NewConfig()
            .Map(dest => dest.SubscriptionId, src => src.ActiveModemSubscriptionId)
            .Map(dest => dest.IsUnlimited, src => src.PelsavanPlan.IsUnlimited);
    }
}
