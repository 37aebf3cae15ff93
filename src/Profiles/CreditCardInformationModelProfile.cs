/*
 * Converts a stored-card response into CreditCardInformationModel, copying the name and expiry and
 * stripping mask characters from the card digits.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class CreditCardInformationModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        TypeAdapterConfig<CreditCardOnFileResponse, CreditCardInformationModel>.NewConfig()
            .Map(dest => dest.NameOnCard, src => src.NameOnCard)
            .Map(dest => dest.ExpirationInformation, src => src.Exp)
            .Map(dest => dest.CreditCardNumber, src => src.Last4.Replace("*", ""));
    }
}
