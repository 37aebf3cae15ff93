/*
 * Asks the browser, through a JavaScript function named isMobile, whether it is a mobile device,
 * and returns its boolean result.
 */
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class BrowserHelper : IBrowserHelper
{
    IJSRuntime JSRuntime { get; set; }

    public BrowserHelper ( IJSRuntime jsRuntime )
    {
        JSRuntime = jsRuntime;
    }


    public async Task<bool> IsMobile ()
    {
        return await JSRuntime.InvokeAsync<bool>("isMobile");
    }
}
