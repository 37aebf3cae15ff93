/*
 * Maps the stored-card response onto CreditCardModel, whose members carry different names than the
 * response.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles
{
    public class CreditCardModelProfile : IRegister
    {
        public void Register(TypeAdapterConfig config)
        {
            // Unlike CreditCardInformationModelProfile, this profile copies Last4 as received, so
            // any asterisk masking remains in CardNumber.
            TypeAdapterConfig<CreditCardOnFileResponse, CreditCardModel>.NewConfig()
                .Map(dest => dest.CardholderName, src => src.NameOnCard)
                .Map(dest => dest.CardNumber, src => src.Last4)
                .Map(dest => dest.ExpirationDate, src => src.Exp);
                
        }
    }
}
