using Microsoft.AspNetCore.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;


namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.DevicePlanSelectionCard;

/// <summary>
/// Component partial class to display a selectable device plan card
/// </summary>
public partial class DevicePlanSelectionCard<TItem>
    where TItem : IDevicePlan
{
    /// <summary>
    /// The device plan that will be displayed in the component
    /// </summary>
    [Parameter, EditorRequired]
    public required TItem Item { get; set; }

    /// <summary>
    /// Flag for whether or not the element is selected.
    /// </summary>
    [Parameter, EditorRequired]
    public required bool IsSelected { get; set; }

    /// <summary>
    /// Render fragment for the card footer
    /// </summary>
    [Parameter, EditorRequired]
    public required RenderFragment CardFooter { get; set; }

    /// <summary>
    /// Shows the annual price first, followed by the regular price
    /// </summary>
    [Parameter]
    public bool ShowCanadaPricing { get; set; }
}
