/*
 * Hosts a card-details form whose content is loaded by a page script into a hidden container.
 * After the first render it shows a progress indicator and registers a .NET object reference with
 * the script, so the script can call CreateOrUpdateCreditCard or ShowNotificationError. It then
 * fetches hosted-page parameters from ZuoraService and passes them, with DefaultAddress, to
 * loadHostedPage. A submitted payment method id is upserted through CardService. On success the
 * component shows a message, may store a flag and navigate to RedirectUrl, and then invokes
 * ReloadAfterSavedCard. Dispose releases the object reference.
 */
using System.Text.Json.Nodes;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.Zuora;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;
using static ELLEDEX.Blazor.Consumer.Site.Client.Shared.AutomationExtensions;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components;

/// <summary>
/// Represents the credit card details form component.
/// </summary>
public class ZuoraiFrameComponent : ComponentBase, IDisposable
{
    /// <summary>
    /// Tags the empty inner payment div with a test id.
    /// </summary>
    public const string ZUORA_IFRAME_CONTAINER_AUTOMATION_ID = "zuora_payment_container";

    [Parameter]
    public required IUserAddress DefaultAddress { get; set; }

    [Parameter]
    public string RedirectUrl { get; set; }

    [Parameter]
    public EventCallback<bool> ReloadAfterSavedCard { get; set; }

    [Inject]
    public required ILocalStorageService _localStorageService { get; set; }

    [Inject]
    public required ICardService CardService { get; set; }

    [Inject]
    public required IZuoraService ZuoraService { get; set; }

    [Inject]
    public required IJSRuntime JSRuntime { get; set; }

    [Inject]
    public required INotificationService NotificationService { get; set; }

    [Inject]
    public required INavigationManager NavigationManager { get; set; }

    [Inject]
    public required IStringLocalizer<App> Localizer { get; set; }

    [Inject]
    public required IProgressService ProgressService { get; set; }

    /// <summary>
    /// Loc supplies render-time text, while Localizer supplies notification messages; both resolve
    /// the same resource type.
    /// </summary>
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }

    /// <summary>
    /// This is null until RetrieveDataAsync creates it, which is why Dispose uses a
    /// null-conditional call.
    /// </summary>
    private DotNetObjectReference<ZuoraiFrameComponent> _dotNetObjRef;

    private HpmpParams _hpmpParams { get; set; }

    /// <inheritdoc/>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // JS interop runs only after the first render, when the elements exist in the DOM.
            await this.RetrieveDataAsync();
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Called from the script callback with the refId of a successful submission.
    /// </summary>
    [JSInvokable]
    public async Task CreateOrUpdateCreditCard(string paymentMethodId)
    {
        var response = await this.CardService.UpsertPaymentMethodAsync(new CreateOrUpdateUserAccountRequest
        {
            PaymentMethodId = paymentMethodId
        });

        // A null response and an unsuccessful one both take the error branch.
        if (response != null && response.Success)
        {
            this.NotificationService.ShowOperationSuccessful($"{this.Localizer["CreditCardSavedMessage"]}");
            if (!string.IsNullOrEmpty(this.RedirectUrl))
            {
                // The flag is stored before navigating. ReloadAfterSavedCard is still invoked
                // after the NavigateTo call, with or without a redirect.
                await _localStorageService.SetItemAsync("USE_CARD_ON_FILE", true);
                this.NavigationManager.NavigateTo(this.RedirectUrl, false, true);
            }
            await this.ReloadAfterSavedCard.InvokeAsync();
        }
        else
        {
            // The service's own message is shown when a response exists, and the generic text when
            // it is null.
            this.NotificationService.ShowError(response != null ? response.Message : $"{this.Localizer["GenericErrorMessage"]}");
        }
    }


    /// <summary>
    /// The script calls this to report a failure with the generic error text.
    /// </summary>
    [JSInvokable]
    public Task ShowNotificationError()
    {
        this.NotificationService.ShowError($"{this.Localizer["GenericErrorMessage"]}");
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        // Releasing the reference stops further script calls into this instance.
        this._dotNetObjRef?.Dispose();
    }


    private async Task RetrieveDataAsync()
    {
        try
        {
            this.ProgressService.ShowProgressIndicator($"{this.Localizer["LoadingText"]}");

            // The reference is registered before the parameters are fetched, so the script already
            // has a callback target when the page loads.
            this._dotNetObjRef = DotNetObjectReference.Create(this);
            await this.JSRuntime.InvokeVoidAsync("ZuoraJs.CachedObjectReference", this._dotNetObjRef);

            var hpmpParams = await this.ZuoraService.GetHpmpParams();
            // A null result ends the load early. The finally block still hides the progress
            // indicator.
            if (hpmpParams == null)
            {
                this.NotificationService.ShowError($"{this.Localizer["GenericErrorMessage"]}");
                return;
            }
            this._hpmpParams = hpmpParams;

            await JSRuntime.InvokeVoidAsync("loadHostedPage", this._hpmpParams, DefaultAddress);
        }
        catch (Exception)
        {
            // Any exception from interop or the service is replaced by the generic message.
            this.NotificationService.ShowError($"{this.Localizer["GenericErrorMessage"]}");
        }
        finally
        {
            this.ProgressService.HideProgressIndicator();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // loadHostedPage and ZuoraJs are in wwwroot/scripts/site.js; they need the global Z object.

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "container p-0 m-0 mx-auto");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row justify-content-center");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "col-md-6 p-0 m-0");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "card w-100");
        // The card starts hidden, and nothing in this component changes its display style.
        builder.AddAttribute(9, "style", "width: 18rem; display:none");
        builder.AddAttribute(10, "id", "zuora_container");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "card-header border-0 mx-3");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "col d-flex align-items-center justify-content-between");
        builder.AddContent(17, Loc["CardDetails"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(18, "\n\t\t\t    ");
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "m-0");
        // This div is left empty here, and its id is the one page scripts look up.
        builder.AddAttribute(21, "id", "zuora_payment");
        builder.AddAttribute(22, "data-testid", AutomationExtensions.GetAutomationId(this, ZUORA_IFRAME_CONTAINER_AUTOMATION_ID));
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
