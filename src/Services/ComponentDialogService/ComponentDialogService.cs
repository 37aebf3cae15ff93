/*
 * Relays requests to show a component as a dialog, or to close it, to the subscribers of Show and
 * Close; with no subscriber, each call does nothing.
 */
using Microsoft.AspNetCore.Components;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.ComponentDialogService
{
    public class ComponentDialogService : IComponentDialogService
    {
        public event Action<RenderFragment> Show;
        public event Action Close;

        public void ShowComponentDialog(RenderFragment component)
        {
            Show?.Invoke(component);
        }

        public void CloseDialog()
        {
            Close?.Invoke();
        }
    }
}
