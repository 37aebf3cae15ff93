/*
 * Registers the Mapster mapping from an API DevicePlan to the client SubscriptionPlan and shapes
 * its display text.
 */
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class PlanSummaryModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        // For example, 'Pro - Annual' gives DisplayName 'Pro' and keeps the full name. An
        // ActivationPrice of 9.6 gives '$10 USD per additional device', and zero or less gives an
        // empty string.
        TypeAdapterConfig<DevicePlan, SubscriptionPlan>.NewConfig()
            .Map(dest => dest.DisplayName, src => src.DisplayName.Replace(" - Annual", ""))
            .Map(dest => dest.DisplayFullName, src => src.DisplayName)
            .Map(dest => dest.AdditionalDescription, src => src.ActivationPrice > 0 ? $"${Math.Round(src.ActivationPrice)} USD per additional device" : string.Empty);
    }
}
