/*
 * Shows a card with header and body fragments supplied by the caller, tagged with an automation id
 * built from the card id.
 */
using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class BasicCard
    {
        [Parameter] public RenderFragment CardBody { get; set; } = null!;
        [Parameter] public RenderFragment CardHeader { get; set; }=null!;
        [Parameter] public string CardId { get; set; } = string.Empty;
        public string BASIC_CARD_AUTOMATION_ID = "basic-card-";

        protected override void OnParametersSet()
        {
            // This is rebuilt on every parameter set, so a CardId of "home" gives
            // "basic-card-home".
            BASIC_CARD_AUTOMATION_ID = $"basic-card-{CardId}";
        }
    }
}
