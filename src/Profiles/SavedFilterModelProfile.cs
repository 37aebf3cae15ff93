/*
 * Registers two-way mappings between the gallery's ImageSearchParametersModel and the core API's
 * ImageSearchParameters. The alias selects the non-v2 type, even though both client namespaces are
 * imported.
 */
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApiV2;
using ImageSearchParameters = ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi.ImageSearchParameters;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles
{
    public class SavedFilterModelProfile : IRegister
    {
        public void Register(TypeAdapterConfig config)
        {
            // With no Map calls, Mapster matches members by name in both directions.
            TypeAdapterConfig<ImageSearchParametersModel, ImageSearchParameters>.NewConfig();

            TypeAdapterConfig<ImageSearchParameters, ImageSearchParametersModel>.NewConfig();
        }

    }
}
