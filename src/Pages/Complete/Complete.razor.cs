/*
 * Code-behind for the completion page, which declares public automation ID strings, injects JS
 * interop and a localizer, and takes a FlowPage value from its parent. The one piece of logic
 * copies FlowPage into the inherited view model during initialization, so the view model holds it
 * before the base class initializes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Complete;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Complete;

public partial class Complete : AuthenticatedComponent<CompleteViewModel>
{
    #region Automation IDs
    
    /// <summary>
    /// Public constants, so markup and other code can refer to the same element ID strings rather
    /// than repeating literals.
    /// </summary>
    public const string OPEN_STORE_OR_APP_BUTTON_AUTOMATION_ID = "btn-open-store-or-app";
    public const string ACTIVATE_ANOTHER_DEVICE_BUTTON_AUTOMATION_ID = "btn-activate-another-device";
    public const string TEXT_COMPLETE_DESCRIPTION_AUTOMATION_ID = "text-complete-description";
    public const string TEXT_COMPLETE_TITLE_AUTOMATION_ID = "text-complete-title";
    #endregion

    #region Injections

    [Inject]
    private IJSRuntime JS { get; set; }
    
    //localization
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }

    #endregion
    
    
    /// <summary>
    /// Set by the parent component before OnInitialized runs, which is why it can be read there.
    /// </summary>
    [Parameter]
    public int FlowPage { get; set; }

    protected override void OnInitialized()
    {
        // Assigned before calling the base so the value is already in the view model when base
        // initialization runs.
        ViewModel.FlowPage = FlowPage;
        base.OnInitialized();
    }
}
