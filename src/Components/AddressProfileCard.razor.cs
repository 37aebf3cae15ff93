/*
 * Shows an address item in a card, edits it in place, and passes the card's events up to its
 * parent. The card's inputs write straight into Item. The country, state and zip inputs call the
 * handlers below only after storing the new value, so the parent reads the updated Item.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using CountryModel = ELLEDEX.Blazor.Consumer.Site.Client.Models.CountryModel;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components
{
    public partial class AddressProfileCard<TItem> : ComponentBase where TItem : IUserAddress
    {
        [Parameter]
        public required TItem Item { get; set; }

        /// <summary>
        /// When true, every address input on the card is disabled.
        /// </summary>
        [Parameter, EditorRequired]
        public required bool IsChecked { get; set; } = false;
        [Parameter]
        public EventCallback<bool> OnUseAddressOnProfileToggle { get; set; }

        [Parameter, EditorRequired]
        public required IEnumerable<CountryModel>? Countries { get; set; }
        [Parameter, EditorRequired]
        public required IEnumerable<IStateOrProvinceModel>? States { get; set; }
        [Parameter]
        public EventCallback CountryChanged { get; set; }
        [Parameter]
        public EventCallback ZipComboChanged { get; set; }

        public async Task CheckBoxChanged(ChangeEventArgs e)
        {
            // A null value counts as unchecked.
            bool isChecked = e.Value != null && (bool)e.Value;
            await OnUseAddressOnProfileToggle.InvokeAsync(isChecked);
        }

        public async Task StateZipChanged()
        {
            await ZipComboChanged.InvokeAsync();
        }

        public async Task HandleCountryChanged()
        {
            await CountryChanged.InvokeAsync();
        }
    }
}
