/*
 * Code-behind for a card about a feeder device. It takes the feeder as a parameter and injects a
 * localizer for its text; the markup does the rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.FeederLevelInfoCard;

public partial class FeedLevelInfoCard : ComponentBase
{
    #region Injections

    [Inject]
    private IStringLocalizer<App> Loc { get; set; }
    
    #endregion

    #region Parameters

    [Parameter]
    public DeviceModel Feeder { get; set; }

    #endregion
}
