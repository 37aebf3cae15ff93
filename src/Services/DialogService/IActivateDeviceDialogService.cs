/*
 * The Show event carries three arguments whose types match ShowComponentDialog's model, serial
 * number and callback.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Common;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;
public interface IActivateDeviceDialogService
{
    event Action<string, string, Action> Show;
    void ShowComponentDialog(string model, string serialNumber, Action callback);
}
