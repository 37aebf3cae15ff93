/*
 * ShowComponentDialog and CloseDialog are paired with the Show and Close events, and Show carries
 * the RenderFragment to display.
 */
using Microsoft.AspNetCore.Components;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IComponentDialogService
{
    event Action<RenderFragment> Show;
    event Action Close;
    void ShowComponentDialog(RenderFragment component);
    void CloseDialog();
}
