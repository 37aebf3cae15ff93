/*
 * Code-behind for the QR code scanner page that adds only injected services, a notification
 * service and a localizer, to the authenticated component bound to its view model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DeviceActivation;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DeviceActivation;

public partial class QrCodeScanner : AuthenticatedComponent<QrCodeScannerViewModel>
{
    #region Injections
    
    /// <summary>
    /// Injected properties are filled when the component is created, so they are usable from
    /// initialization onward and in the markup.
    /// </summary>
    [Inject] 
    private INotificationService NotificationService { get; set; }
    
    //localization
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }
    #endregion
}
