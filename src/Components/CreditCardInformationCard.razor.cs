/*
 * Renders a card's details for an ICreditCard item, reports the card-on-file checkbox state to the
 * parent, writes a picked expiration date straight into the item and then notifies, and flips a
 * local picker visibility flag.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components;

public partial class CreditCardInformationCard<TItem> : ComponentBase
    where TItem : ICreditCard
{
    public const string CARDONFILE_CHECKBOX_AUTOMATION_ID = "cardonfile-checkbox";

    [Parameter] public required TItem Item { get; set; }
    [Parameter, EditorRequired] public required string Title { get; set; }
    [Parameter, EditorRequired] public required bool IsChecked { get; set; }
    [Parameter, EditorRequired] public required bool IsDisabled { get; set; }
    [Parameter] public EventCallback<bool> OnUseCardOnFileToggle { get; set; }
    [Parameter] public EventCallback ExpirationDateChanged { get; set; }
    [CascadingParameter] public EditContext EditContext { get; set; }

    bool showPicker;

    // injections
    [Inject] IStringLocalizer<Resources.App> Loc { get; set; }

    // methods
    public async Task CheckBoxChanged(ChangeEventArgs e)
    {
        // A null checkbox value counts as unchecked.
        bool isChecked = e.Value != null && (bool)e.Value;
        await OnUseCardOnFileToggle.InvokeAsync(isChecked);
    }

    public void DateChanged(DateTimeOffset newDate)
    {
        // The parent's item is changed in place, so the new date is already set when the parent's
        // handler runs.
        Item.ExpirationDate = newDate;
        ExpirationDateChanged.InvokeAsync();
    }

    public void TogglePicker()
    {
        showPicker = !showPicker;
        // Requests a re-render so the picker's visibility follows the new flag.
        StateHasChanged();
    }
}
