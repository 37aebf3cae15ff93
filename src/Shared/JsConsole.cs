/*
 * Holds an IJSRuntime given to its constructor; LogAsync accepts a message string.
 */
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class JsConsole
{
    private readonly IJSRuntime JsRuntime;

    public JsConsole(IJSRuntime jSRuntime)
    {
        JsRuntime = jSRuntime;
    }

    public async Task LogAsync(string message)
    {
    }
}
