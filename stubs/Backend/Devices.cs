// Stands for the consumer API's device records: the signed-in user's cameras and feeders.
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public sealed partial class UserStore
{
    public List<Device> Devices => field ??= SeedDevices();

    static List<Device> SeedDevices() => new();
}
