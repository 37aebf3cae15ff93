/*
 * Turns show requests into NotificationMessage objects of the matching type and raises
 * MessageReceived with them for a subscriber to render. Only error messages pass through a switch
 * that callers can turn off and on; warnings, information and success messages are always raised.
 * Nothing is queued, so with no subscriber a message is dropped.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class ConsumerNotificationService : INotificationService
    {
        /// <summary>
        /// A plain flag, not a counter: a single EnableErrorNotification undoes any number of
        /// earlier DisableErrorNotification calls.
        /// </summary>
        private bool _enableErrorNotification = true;
        public event Action<NotificationMessage>? MessageReceived;

        public void ShowError(string message)
        {
            if (_enableErrorNotification)
            {
                MessageReceived?.Invoke(NotificationMessage.CreateErrorMessage(message));
            }
        }

        public void ShowWarning(string message)
        {
            MessageReceived?.Invoke(NotificationMessage.CreateWarningMessage(message));
        }

        public void ShowInformation(string message)
        {
            MessageReceived?.Invoke(NotificationMessage.CreateInformationMessage(message));
        }

        public void ShowOperationSuccessful(string message)
        {
            MessageReceived?.Invoke(NotificationMessage.CreateOperationSuccessfulMessage(message));
        }

        public void ShowOperationSuccessful(string message, ActionButton[] actionButtons)
        {
            MessageReceived?.Invoke(NotificationMessage.CreateOperationSuccessfulMessage(message, actionButtons));
        }

        public void ShowError(string message, params ActionButton[] actionButtons)
        {
            if (_enableErrorNotification)
            {
                MessageReceived?.Invoke(NotificationMessage.CreateErrorMessage(message, actionButtons));
            }
        }

        public void DisableErrorNotification()
        {
            _enableErrorNotification = false;
        }

        public void EnableErrorNotification()
        {
            _enableErrorNotification = true;
        }
    }
}
