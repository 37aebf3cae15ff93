/*
 * Code-behind for a card showing one device. It turns the device's signal strength into a
 * localized label and works out a used-space percentage from free and total bytes. It passes
 * settings and firmware-update clicks up to the parent as callbacks that carry the device.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.DeviceInfoCard;

public partial class DeviceInfoCard : ComponentBase
{
    public const string UPDATE_VERSION_AUTOMATION_ID = "update-firmware-version";

    #region Injections

    [Inject] 
    private IDialogService DialogService { get; set; }
    [Inject]
    private IStringLocalizer<App> Loc { get; set; }

    #endregion

    #region Parameters

    [Parameter]
    public required DeviceModel Device { get; set; }
    [Parameter]
    public EventCallback<DeviceModel> SettingsClicked { get; set; }
    [Parameter]
    public EventCallback<DeviceModel> FirmwareUpdateClicked { get; set; }

    #endregion

    #region Properties

    public string SignalStrength
    {
        get
        {
            // Each range includes both ends. 0, negative values and anything above 100 get the
            // "None" label. For example, 80 gives Great and 25 gives Weak.
            return Device.SignalStrength switch
            {
                >= 76 and <= 100 => Loc["SignalStrengthGreat"],
                >= 51 and <= 75 => Loc["SignalStrengthGood"],
                >= 26 and <= 50 => Loc["SignalStrengthFair"],
                >= 1 and <= 25 => Loc["SignalStrengthWeak"],
                _ => Loc["SignalStrengthNone"],
            };
        }
    }

    #endregion

    #region MethodsPrivate
    
    private int CalculatePercentage(long freeBytes, long totalBytes)
    {
        // Avoids dividing by zero; a total of zero is shown as fully used.
        if (totalBytes == 0)
        {
            return 100;
        }
        // Gives the used share: 250 free of 1000 total is 100 - 25 = 75.
        return (int)Math.Round(100 - ((double)freeBytes / totalBytes) * 100);
    }

    private async Task HanldleSettingsClicked(MouseEventArgs e)
    {
        // Does nothing when the parent has bound no handler.
        if (SettingsClicked.HasDelegate)
        {
            await SettingsClicked.InvokeAsync(Device);
        }
    }

    private async Task HandleFirmwareUpdateClicked(MouseEventArgs e)
    {
        if (FirmwareUpdateClicked.HasDelegate)
        {
            await FirmwareUpdateClicked.InvokeAsync(Device);
        }
    }

    #endregion
}
