/*
 * Represents a notification: a message type, its text and optional action buttons. The constructor
 * is private, so instances come only from the static factories; only the error and success
 * factories have overloads that take buttons.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public class NotificationMessage
{
    public MessageType MessageType { get; set; }
    public string Message { get; set; } = string.Empty;
    /// <summary>
    /// Set only at construction; it is null when a factory without buttons was used.
    /// </summary>
    public ActionButton[]? ActionButtons { get; private set; }

    NotificationMessage(MessageType messageType, string message, ActionButton[] actionButtons = null)
    {
        this.MessageType = messageType;
        Message = message;
        ActionButtons = actionButtons;
    }

    /// <summary>
    /// The button array is copied into a new array, but the ActionButton objects inside are shared
    /// with the original; a null array stays null.
    /// </summary>
    public NotificationMessage Copy()
    {
        return new NotificationMessage(
            this.MessageType,
            Message,
            ActionButtons?.ToArray());
    }


    public static NotificationMessage CreateErrorMessage(string message)
    {
        return new NotificationMessage(MessageType.Error, message);
    }

    public static NotificationMessage CreateErrorMessage(string message, ActionButton[] actionButtons)
    {
        return new NotificationMessage(MessageType.Error, message, actionButtons);
    }

    public static NotificationMessage CreateWarningMessage(string message)
    {
        return new NotificationMessage(MessageType.Warning, message);
    }

    public static NotificationMessage CreateInformationMessage(string message)
    {
        return new NotificationMessage(MessageType.Information, message);
    }

    public static NotificationMessage CreateOperationSuccessfulMessage(string message)
    {
        return new NotificationMessage(MessageType.Success, message);
    }

    public static NotificationMessage CreateOperationSuccessfulMessage(string message, ActionButton[] actionButtons)
    {
        return new NotificationMessage(MessageType.Success, message, actionButtons);
    }
}
