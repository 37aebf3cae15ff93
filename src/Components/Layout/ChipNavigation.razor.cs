/*
 * Code-behind for a chip bar that takes its chips and the selected view mode from the parent.
 * IsSelected compares a mode with SelectedCollection, and a chip change records the chip's mode
 * before notifying the parent through OnChipSelected.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.Gallery;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout
{
    public partial class ChipNavigation : ComponentBase
    {
        [Inject]
        private IStringLocalizer<App> Loc { get; set; }

        [Parameter]
        public List<ChipModel> Chips { get; set; } = new List<ChipModel>();

        [Parameter]
        public EventCallback<ChipModel> OnChipSelected { get; set; }

        [Parameter]
        public GalleryViewMode SelectedCollection { get; set; }

        private bool IsSelected(GalleryViewMode viewMode) => SelectedCollection == viewMode;

        private async Task OnChipChanged(ChipModel chip)
        {
            // This is set before the callback so IsSelected already reflects the new chip while
            // the parent handles it.
            SelectedCollection = chip.ViewMode;
            await OnChipSelected.InvokeAsync(chip);
        }
    }
}
