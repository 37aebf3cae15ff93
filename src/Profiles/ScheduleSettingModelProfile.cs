/*
 * Registers a ScheduleSettingModel-to-itself mapping with default Mapster member rules.
 */
using Mapster;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Profiles;

public class ScheduleSettingModelProfile : IRegister
{
    public void Register(TypeAdapterConfig config)
    {
        TypeAdapterConfig<Client.Models.DeviceSettings.ScheduleSettingModel,
            Client.Models.DeviceSettings.ScheduleSettingModel>.NewConfig();
    }
}
