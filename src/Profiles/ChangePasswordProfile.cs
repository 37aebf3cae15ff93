/*
 * Maps the change-password form model onto the UpdatePasswordParameters request, renaming fields
 * whose names differ between the two.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles
{
    public class ChangePasswordProfile : IRegister
    {
        public void Register(TypeAdapterConfig config)
        {
            // CurrentPassword feeds OldPassword and ConfirmNewPassword feeds
            // NewPasswordConfirmation, because name matching alone would leave both unset.
            TypeAdapterConfig<ChangePasswordModel, UpdatePasswordParameters>.NewConfig()
                .Map(dest => dest.NewPassword, src => src.NewPassword)
                .Map(dest => dest.OldPassword, src => src.CurrentPassword)
                .Map(dest => dest.NewPasswordConfirmation, src => src.ConfirmNewPassword);
        }
    }
}
