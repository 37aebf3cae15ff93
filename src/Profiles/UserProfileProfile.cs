/*
 * Maps the consumer API's user details into the client profile model.
 */
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class UserProfileProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        // Zip feeds PostalCode, and the lowercased Username fills both Email and ConfirmEmail, so
        // the two start equal; a null Username throws on ToLower.
        TypeAdapterConfig<UserDetailsResponse, UserProfileModel>.NewConfig()
            .Map(dest => dest.PostalCode, src => src.Zip)
            .Map(dest => dest.Email, src => src.Username.ToLower())
            .Map(dest => dest.ConfirmEmail, src => src.Username.ToLower());
    }
}
