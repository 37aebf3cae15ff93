/*
 * Registers with Mapster's global settings a default ActiveCamera-to-CameraDeviceModel mapping,
 * whose members are matched by name alone.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class CameraDeviceModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        TypeAdapterConfig<ActiveCamera, CameraDeviceModel>.NewConfig();
    }
}
