/*
 * Page at /redirectStore, a plain ComponentBase, which injects a localizer and holds iOS and
 * Android store links as private read-only properties.
 */
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.RedirectStores;

[Route("/redirectStore")]
public partial class RedirectStores : ComponentBase
{
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    /// <summary>
    /// The itms-apps scheme opens the App Store app on iOS.
    /// </summary>
    private string IosAppStoreUrl => "itms-apps://itunes.apple.com/app/apple-store/APP_STORE_ID?mt=8";
    private string AndroidPlayStoreUrl => "https://play.app.goo.gl/?link=https://play.google.com/store/apps/details?id=ANDROID_PACKAGE_ID";
}
