/*
 * Relays show and hide requests for a progress indicator, with its message, to the subscribers of
 * Show and Hide.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public class ProgressService : IProgressService
{
    public event Action<string> Show;
    public event Action Hide;

    public void ShowProgressIndicator(string message)
    {
        Show?.Invoke(message);
    }

    public void HideProgressIndicator()
    {
        Hide?.Invoke();
    }
}
