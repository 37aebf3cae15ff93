/*
 * A time input bound to a string: TimeValue parses Time for the picker and writes back an "HH:mm"
 * string, raising TimeChanged. After the first render it asks the browser helper whether the
 * device is mobile.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using System.Linq.Expressions;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared
{
    public partial class TimePicker
    {
        public const string TIME_PICKER_AUOTMATION_ID = "time-picker";

        [Parameter] public EventCallback<string> TimeChanged { get; set; } = EventCallback<string>.Empty;
        [Parameter, EditorRequired] public required string FieldId { get; set; }
        [Parameter, EditorRequired] public required Expression<Func<string>> FieldExpression { get; set; }

        [Parameter] public string Time { get; set; } = string.Empty;

        [Inject] public IBrowserHelper BrowserHelper { get; set; } = null!;

        public bool IsMobile { get; set; } = false;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // StateHasChanged follows because a change made in OnAfterRenderAsync is not
                // rendered on its own.
                IsMobile = await BrowserHelper.IsMobile();
                StateHasChanged();
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        private DateTime? TimeValue
        {
            // A Time that DateTime.TryParse rejects reads as null. Setting null stores an empty
            // string, and a time of 14:05 is stored as "14:05".
            get => DateTime.TryParse(Time, out var time) ? time : null;
            set
            {
                Time = value?.ToString("HH:mm") ?? string.Empty;
                TimeChanged.InvokeAsync(Time);
            }
        }

        public string GetAutomationId()
        {
            return $"{TIME_PICKER_AUOTMATION_ID}-{FieldId}";
        }
    }
}
