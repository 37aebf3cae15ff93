/*
 * A wizard progress bar whose only input is the current progress value.
 */
using Microsoft.AspNetCore.Components;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class WizardProgressBar
    {
        [Parameter] public double CurrentProgress { get; set; }
    }
}
