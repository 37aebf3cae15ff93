/*
 * Kinds of messages, implicitly numbered from Default 0 to Success 4.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public enum MessageType
{
    Default,
    Error,
    Warning,
    Information,
    Success
}
