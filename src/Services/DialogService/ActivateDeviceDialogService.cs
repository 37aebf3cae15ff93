/*
 * Hands a device's model, serial number and completion callback to the subscribers of Show; with
 * no subscriber, the call does nothing.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService
{
    public class ActivateDeviceDialogService : IActivateDeviceDialogService
    {
        public event Action<string, string, Action> Show;

        public void ShowComponentDialog(string model, string serialNumber, Action callback)
        {
            Show?.Invoke(model, serialNumber, callback);
        }
    }
}
