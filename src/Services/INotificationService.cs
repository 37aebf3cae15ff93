/*
 * Shows error, warning, information and success messages, some with action buttons, and raises
 * MessageReceived with a NotificationMessage. Error notifications can be switched off and on.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface INotificationService
{
    event Action<NotificationMessage> MessageReceived;

    void ShowError(string message);

    void ShowWarning(string message);

    void ShowInformation(string message);

    void ShowOperationSuccessful(string message);

    void ShowOperationSuccessful(string message, ActionButton[] actionButtons);

    void ShowError(string message, params ActionButton[] actionButtons);
    void DisableErrorNotification();

    void EnableErrorNotification();
}
