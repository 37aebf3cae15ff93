/*
 * Maps a DevicePlan onto FeederDevicePlanModel, building price and period labels from IsAnnual.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class FeederDevicePlanModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        TypeAdapterConfig<DevicePlan, FeederDevicePlanModel>.NewConfig()
                .Map(dest => dest.PriceText, src => $"${src.Price} USD/{(src.IsAnnual ? "year" : "month")}")
                .Map(dest => dest.PeriodTypeText, src => $"{(src.IsAnnual ? "ANNUALLY" : "MONTHLY")}")
                .Map(dest => dest.Description, src => $"Remotely set and automate feed times, check remaining feed level, and diagnose issues.");
                
    }
}
