/*
 * Turns a subscription DevicePlan into the display strings of a CameraDevicePlanModel, choosing
 * annual or monthly wording from IsAnnual.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class CameraDevicePlanModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        // For an annual plan with Price 119.5, PriceTextAnnually is "$120 USD Annually" and
        // PriceText shows AnnualMonthlyPrice unrounded. A monthly plan gets an empty
        // PriceTextAnnually and its own Price per month. AdditionalDescription stays empty
        // whenever ActivationPrice is zero.
        TypeAdapterConfig<DevicePlan, CameraDevicePlanModel>.NewConfig()
                .Map(dest => dest.Name, src => src.IsAnnual ? src.DisplayName : $"{src.DisplayName} - Monthly")
                .Map(dest => dest.Description, src => src.Name)
                .Map(dest => dest.DisplayDescription, src => src.DisplayName.Replace(" - Annual", ""))
                .Map(dest => dest.PriceTextAnnually, src => $"{(src.IsAnnual ? $"${Math.Round(src.Price)} USD Annually" : "")}")
                .Map(dest => dest.PriceText, src => $"${(src.IsAnnual ? src.AnnualMonthlyPrice : src.Price)} USD/month")
                .Map(dest => dest.PeriodTypeText, src => $"{(src.IsAnnual ? "ANNUALLY" : "MONTHLY")}")
                .Map(dest => dest.AdditionalDescription, src => src.ActivationPrice != 0 ? $"${Math.Round(src.ActivationPrice)} USD per additional device": string.Empty);
    }
}
