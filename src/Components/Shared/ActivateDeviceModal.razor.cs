/*
 * Shows a full-screen dialog that asks the user to activate a device. It is driven by the Show
 * event of IActivateDeviceDialogService, not by parameters. Whoever raises Show supplies the
 * device model, the serial number and a callback; the handler stores them, makes the dialog
 * visible and re-renders. The activate button hides the dialog and runs the stored callback, while
 * the close icon and the not-now button only hide it. The component subscribes when it is
 * initialized, unsubscribes when it is disposed, and renders no markup while hidden.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

/// <summary>
/// Forces interactive WebAssembly rendering with prerendering turned off, so the event subscription
/// and the click handlers exist only in the browser-side instance.
/// </summary>
[__PrivateComponentRenderModeAttribute]
public class ActivateDeviceModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Base ids for the two buttons; each is passed to AutomationExtensions.GetAutomationId
    /// together with this component.
    /// </summary>
    public const string BUTTON_ACTIVATE_DEVICE_AUTOMATION_ID = "btn-activate-device";
    public const string BUTTON_NOT_NOW_AUTOMATION_ID = "btn-not-now";

    [Inject] private IActivateDeviceDialogService ActivateDialogService { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private IStringLocalizer<App> Loc { get; set; } = null!;

    /// <summary>
    /// Set only by the Show handler; ActivateDevice invokes whichever callback the most recent Show
    /// supplied.
    /// </summary>
    public Action? Callback { get; private set; }
    public string Model { get; set; } = string.Empty;
    public string SerialNumber { get; set; } = string.Empty;
    /// <summary>
    /// Gates the whole render tree: when it is false, the component emits no elements.
    /// </summary>
    public bool IsVisible { get; private set; }

    /// <summary>
    /// Image returned by GetImageUrl when no modem type is given.
    /// </summary>
    private readonly string defaultCameraImageUrl = "images/camera-empty-state.svg";

    protected override void OnInitialized()
    {
        // Paired with the removal in Dispose; without that removal the service's event would keep
        // referring to a discarded component.
        ActivateDialogService.Show += DialogService_Show;
    }

    /// <summary>
    /// The event can fire outside this component's render cycle, so the state changes and
    /// StateHasChanged run through InvokeAsync on the component's dispatcher. A second Show while
    /// the dialog is open replaces the stored model, serial number and callback.
    /// </summary>
    private async void DialogService_Show(string model, string serialNumber, Action callback)
    {
        await InvokeAsync(() =>
        {
            Callback = callback;
            Model = model;
            SerialNumber = serialNumber;
            ShowModal();
            StateHasChanged();
        });
    }

    /// <summary>
    /// Hides the dialog without running the callback; both the close icon and the not-now button
    /// use it.
    /// </summary>
    private void Close()
    {
        HideModal();
        StateHasChanged();
    }

    /// <summary>
    /// Visibility is cleared before the callback runs, so any render the callback causes already
    /// sees the dialog as hidden.
    /// </summary>
    private void ActivateDevice()
    {
        HideModal();
        Callback!.Invoke();
        StateHasChanged();
    }

    public void Dispose()
    {
        ActivateDialogService.Show -= DialogService_Show;
    }

    private void ShowModal() => IsVisible = true;

    private void HideModal() => IsVisible = false;

    /// <summary>
    /// A null modem type falls back to the empty-state camera image; any non-null value, including
    /// an empty one, goes to DeviceHelper.GetModemImage.
    /// </summary>
    public string GetImageUrl(string modemType) =>                modemType != null
              ? DeviceHelper.GetModemImage(modemType)
              : defaultCameraImageUrl;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // While hidden, the component adds no elements, so the overlay is removed from the page
        // rather than hidden by styling.
        if (IsVisible)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "modal-background px-4");
            __builder.AddAttribute(2, "b-v6n5hz08i2");
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", "container p-0 m-0 mx-auto ");
            __builder.AddAttribute(5, "b-v6n5hz08i2");
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", "row justify-content-center mx-0");
            __builder.AddAttribute(8, "b-v6n5hz08i2");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "col-md-6 p-0 m-0");
            __builder.AddAttribute(11, "b-v6n5hz08i2");
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "modal-content col-md-6 p-0 pb-2");
            // Clicks inside the dialog content stop propagating, so they never reach the
            // surrounding background layers.
            __builder.AddEventStopPropagationAttribute(14, "onclick", true);
            __builder.AddAttribute(15, "b-v6n5hz08i2");

                                       __builder.OpenElement(16, "div");
                __builder.AddAttribute(17, "class", "container-fluid d-flex align-items-center justify-content-end pt-3 px-3");
                __builder.AddAttribute(18, "b-v6n5hz08i2");
            
                    __builder.OpenElement(19, "a");
                    __builder.AddAttribute(20, "class", "d-flex align-items-center text-decoration-none");
                    // Close icon in the top corner; it calls the same Close used by the not-now
                    // button.
                    __builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, 
            () => Close()
            ));
                    __builder.AddAttribute(22, "b-v6n5hz08i2");
                    __builder.AddMarkupContent(23, "<i class=\"material-icons text-white\" b-v6n5hz08i2>close</i>");
                    __builder.CloseElement();
                
                    __builder.CloseElement();
                    __builder.AddMarkupContent(24, "\n                    ");
                    __builder.OpenElement(25, "div");
                    __builder.AddAttribute(26, "class", "dialog-header modal-header align-items-center justify-content-center border-0 my-2 py-3 pb-3 pt-0");
                    __builder.AddAttribute(27, "b-v6n5hz08i2");
                    // The model name serves as the dialog heading and also selects the image below
                    // it.
                    __builder.AddContent(28, Model
);

                    __builder.CloseElement();
                    __builder.AddMarkupContent(29, "  \n                    ");
                    __builder.OpenElement(30, "div");
                    __builder.AddAttribute(31, "class", "dialog-body modal-body");
                    __builder.AddAttribute(32, "b-v6n5hz08i2");
                        __builder.OpenElement(33, "img");
                        __builder.AddAttribute(34, "src", GetImageUrl(Model));
                        __builder.AddAttribute(35, "alt", "Modem Image");
                        __builder.AddAttribute(36, "class", "img-fluid max-height");
                        __builder.AddAttribute(37, "b-v6n5hz08i2");
                        __builder.CloseElement();

                    
                    __builder.CloseElement();
                    __builder.AddMarkupContent(38, "\n                    ");
                    __builder.OpenElement(39, "div");
                    __builder.AddAttribute(40, "class", "dialog-body modal-body pt-2");
                    __builder.AddAttribute(41, "b-v6n5hz08i2");
                    // Localized IDLabel text, then ": ", then the stored serial number.
                    __builder.AddContent(42, Loc["IDLabel"]);
                    __builder.AddContent(43, ": ");
                    __builder.AddContent(44, SerialNumber
);

                    __builder.CloseElement();
                    __builder.AddMarkupContent(45, "\n                    ");
                    __builder.OpenElement(46, "div");
                    __builder.AddAttribute(47, "class", "px-4 pb-4");
                    __builder.AddAttribute(48, "b-v6n5hz08i2");
                        // Primary button that hides the dialog and runs the stored callback.
                        __builder.OpenComponent<Button>(49);
                        __builder.AddComponentParameter(50, "ButtonStyle", @ButtonStyle.primary);
                        __builder.AddComponentParameter(51, "AutomationId", AutomationExtensions.GetAutomationId(this, BUTTON_ACTIVATE_DEVICE_AUTOMATION_ID));
                        __builder.AddComponentParameter(52, "ButtonText", (string)(Loc["ActivateDevice"]));
                        __builder.AddComponentParameter(53, "OnButtonClick", EventCallback.Factory.Create(this, () => ActivateDevice()));
                        __builder.CloseComponent();
                        __builder.AddMarkupContent(54, "\n                            ");
                        // Link-styled button that dismisses the dialog without activating the
                        // device.
                        __builder.OpenComponent<Button>(55);
                        __builder.AddComponentParameter(56, "ButtonStyle", @ButtonStyle.link);
                        __builder.AddComponentParameter(57, "AutomationId", AutomationExtensions.GetAutomationId(this, BUTTON_NOT_NOW_AUTOMATION_ID));
                        __builder.AddComponentParameter(58, "ButtonText", (string)(Loc["NotNow"]));
                        __builder.AddComponentParameter(59, "OnButtonClick", EventCallback.Factory.Create(this, () => Close()));
                        __builder.CloseComponent();
                                              
                    __builder.CloseElement();
                    
                __builder.CloseElement();
                
            __builder.CloseElement();
            
        __builder.CloseElement();
        
        __builder.CloseElement();
        __builder.CloseElement();
        }
    }

    private sealed class __PrivateComponentRenderModeAttribute : global::Microsoft.AspNetCore.Components.RenderModeAttribute
    {
        private static global::Microsoft.AspNetCore.Components.IComponentRenderMode ModeImpl { get; } = new global::Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(prerender: false);

        public override global::Microsoft.AspNetCore.Components.IComponentRenderMode Mode => ModeImpl;
    }
}
