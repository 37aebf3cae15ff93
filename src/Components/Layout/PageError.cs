/*
 * Extends ErrorBoundary with a localized fallback view. Without an error it renders ChildContent
 * unchanged. When an exception has been caught, it renders a supplied ErrorContent with that
 * exception, or else a centered error message with a Reload link. The link calls Recover, which
 * clears the caught error and lets the child content render again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;


namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;

public class PageError : ErrorBoundary
{
    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = default!;

    [Inject]
    private INavigationManager NavigationManager { get; set; } = default!;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // Branch order matters: the normal content wins whenever no exception is held, and custom
        // ErrorContent takes priority over the built-in fallback.
        if (CurrentException is null)
        {
            __builder.AddContent(0, ChildContent);
        }
        else if (ErrorContent is not null)
        {
            __builder.AddContent(1, ErrorContent, CurrentException);
        }
        else
        {
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "container p-0 m-0 mx-auto text-white text-center d-flex align-items-center justify-content-center");
            __builder.AddAttribute(4, "style", "height: calc(100vh - 72px);");

            __builder.OpenElement(5, "div");

            __builder.OpenElement(6, "h1");
            // The heading, message and link text come from the Error, SomethingWrong and Reload
            // resource keys.
            __builder.AddContent(7, Loc["Error"]);
            __builder.CloseElement();

            __builder.AddMarkupContent(8, "\r\n            ");

            __builder.OpenElement(9, "p");
            __builder.AddContent(10, Loc["SomethingWrong"]);
            __builder.CloseElement();

            __builder.AddMarkupContent(11, "\r\n            ");

            __builder.OpenElement(12, "a");
            __builder.AddAttribute(13, "class", "btn btn-link");

            // Reload does not reload the page. It clears the boundary's error state so
            // ChildContent is rendered again.
            var recoverEventCallback = Microsoft.AspNetCore.Components.EventCallback.Factory.Create<MouseEventArgs>(this, Recover);
            __builder.AddAttribute(14, "onclick", recoverEventCallback);

            __builder.AddContent(15, Loc["Reload"]);
            __builder.CloseElement();

            __builder.CloseElement();

            __builder.CloseElement();
        }
    }

    /// <summary>
    /// Adds nothing beyond the base error handling.
    /// </summary>
    protected override Task OnErrorAsync(Exception exception)
    {

        return base.OnErrorAsync(exception);
    }

    /// <summary>
    /// Hides the base Recover with a public method that simply forwards to it. A caller typed as
    /// ErrorBoundary reaches the base method directly.
    /// </summary>
    public new void Recover()
    {
        base.Recover();
    }

}
