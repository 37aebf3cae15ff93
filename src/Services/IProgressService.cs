/*
 * Shows and hides a progress indicator through matching events, with Show carrying the message.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;
public interface IProgressService
{
    event Action<string> Show;
    event Action Hide;

    void ShowProgressIndicator(string message);

    void HideProgressIndicator();
}
