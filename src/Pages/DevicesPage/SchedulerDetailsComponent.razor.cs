/*
 * Renders a device's scheduler setting as a label with an optional tooltip, one ScheduleComponent
 * per schedule and an add button. Adding or editing opens SchedulerDialog through the component
 * dialog service, and deleting goes through a yes/no confirmation first. The save and delete
 * handlers change Setting.Schedules, rebuild Setting.Value as JSON of a SchedulerModel wrapping
 * that list, re-render and notify the parent through ScheduleSettingChanged. Schedules are
 * identified by their Order value, and an Order of 0 never matches an existing entry.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.ScheduleDialog;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Mapster;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using DialogService = ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage
{
    public class SchedulerDetailsComponent : ComponentBase
    {
        /// <summary>
        /// Passed to AutomationExtensions.GetAutomationId to build the add button's data-testid.
        /// </summary>
        public const string ADD_SCHEDULE_BUTTON_AUTOMATION_ID = "btn-add-schedule";

        #region Dependency Injection

        [Inject] private IStringLocalizer<Resources.App> Loc { get; set; }
        [Inject] private IComponentDialogService _componentDialogService { get; set; }
        [Inject] private IDialogService _dialogService { get; set; }

        #endregion

        #region Parameters

        [Parameter] public required GroupedDeviceSettingModel Setting { get; set; }
        [Parameter] public required bool IsMobile { get; set; }
        /// <summary>
        /// Raised after an add, edit, delete or toggle, once Setting.Value has been rebuilt.
        /// </summary>
        [Parameter] public EventCallback ScheduleSettingChanged { get; set; }

        #endregion

        #region Lifecycle

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wrapping the text in MarkupString makes Blazor render it as HTML instead of escaped
        /// text.
        /// </summary>
        public MarkupString GetHintText(string tooltipMarkup)
        {
            return new MarkupString(tooltipMarkup);
        }

        /// <summary>
        /// The parent is notified only when it bound a handler, so the component also works with no
        /// listener.
        /// </summary>
        private async Task OnSchedulerChanged()
        {
            if (ScheduleSettingChanged.HasDelegate)
                await ScheduleSettingChanged.InvokeAsync();
        }

        private async Task OnScheduleToggleChanged()
        {
            // A toggle changes a schedule object already held in Setting.Schedules, so only the
            // JSON in Value needs rebuilding here.
            Setting.Value = JsonConvert.SerializeObject(new SchedulerModel { Schedules = Setting.Schedules });

            if (ScheduleSettingChanged.HasDelegate)
                await ScheduleSettingChanged.InvokeAsync();
        }

        /// <summary>
        /// A null schedule opens the dialog in add mode with only the existing list. Otherwise the
        /// dialog gets a Mapster copy to edit, and the delete handler is bound to the original
        /// instance.
        /// </summary>
        public void ShowModal(ScheduleSettingModel? schedule = null)
        {
            if (schedule is null)
            {
                _componentDialogService.ShowComponentDialog(builder =>
                {
                    builder.OpenComponent<SchedulerDialog>(0);
                    builder.AddAttribute(1, "OnSave", OnSaveHandler());
                    builder.AddAttribute(2, "ExistingSchedules", Setting.Schedules);
                    builder.CloseComponent();
                });

                return;
            }

            _componentDialogService.ShowComponentDialog(builder =>
            {
                builder.OpenComponent<SchedulerDialog>(0);
                builder.AddAttribute(1, "OnSave", OnSaveHandler());
                builder.AddAttribute(2, "Scheduler", schedule.Adapt<ScheduleSettingModel>());
                builder.AddAttribute(3, "OnDelete", OnDeleteHandler(schedule));
                builder.AddAttribute(2, "IsEditMode", true);
                builder.AddAttribute(3, "ExistingSchedules", Setting.Schedules);
                builder.CloseComponent();
            });
        }


        private Action OnDeleteHandler(ScheduleSettingModel schedule)
        {
            // Yes deletes the schedule. No reopens the edit dialog for the same schedule, which
            // returns the user to the editor they came from.
            return () =>
                _dialogService.ShowDialog("Are you sure you want to delete this schedule?", "Delete Schedule",
                    DialogService.MessageButton.YesNo,
                    new DialogService.DialogOptions(new[] { "Delete", "Cancel" }, false),
                    async button =>
                    {
                        if (button == DialogService.ButtonType.Yes)
                        {
                            await DeleteSchedule(schedule);
                        }
                        else if (button == DialogService.ButtonType.No)
                        {
                            ShowModal(schedule);
                        }
                    }, DialogService.LayoutType.Web);
        }

        private async Task DeleteSchedule(ScheduleSettingModel schedule)
        {
            // The match is by Order, not by reference, and Order 0 is excluded, so a schedule
            // whose Order is 0 is never found or removed.
            var scheduleToDelete = Setting.Schedules?.FirstOrDefault(x => x.Order != 0 && x.Order == schedule.Order);

            if (scheduleToDelete != null)
            {
                Setting?.Schedules?.Remove(scheduleToDelete);
                // Value is rebuilt from the shortened list so the stored JSON matches what is
                // rendered.
                Setting.Value = JsonConvert.SerializeObject(new SchedulerModel { Schedules = Setting.Schedules });
                StateHasChanged();
                await OnSchedulerChanged();
            }
        }

        private Action<ScheduleSettingModel> OnSaveHandler()
        {
            return (ScheduleSettingModel schedule) =>
            {
                // The dialog hands back an edited copy, so the lookup uses Order. A schedule with
                // Order 0 or an unmatched Order takes the add branch.
                var existingSchedule = Setting.Schedules?.FirstOrDefault(x => x.Order != 0 && x.Order == schedule.Order);
                
                if (existingSchedule != null)
                {
                    Setting?.Schedules?.Remove(existingSchedule);
                    // The replacement goes to the end of the list. Rendering sorts by Order, so it
                    // still shows in its old position.
                    Setting?.Schedules?.Add(schedule);
                }
                else
                {
                    // A new schedule gets one more than the highest Order. For example, orders 1,
                    // 2 and 5 give 6, and a null or empty list gives 1.
                    var order = Setting.Schedules != null && Setting.Schedules.Any() 
                        ? Setting.Schedules.Max(x => x.Order) 
                        : 0;
                    schedule.Order = order + 1;
                    // Newly added schedules start enabled, whatever the dialog set.
                    schedule.Enabled = true;

                    // The list is created on first add, because a missing list is allowed
                    // everywhere else.
                    if (Setting.Schedules == null)
                        Setting.Schedules = new List<ScheduleSettingModel>();

                    Setting.Schedules.Add(schedule);
                }
                
                // Both branches rebuild Value, so Value and Schedules stay in step after a save.
                Setting.Value = JsonConvert.SerializeObject(new SchedulerModel { Schedules = Setting.Schedules });
                StateHasChanged();
                OnSchedulerChanged();
            };
        }
        #endregion

        #region Rendering

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col mx-3");
            builder.AddAttribute(2, "b-u3ifn0pdbo");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col mb-2");
            builder.AddAttribute(5, "b-u3ifn0pdbo");
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "b-u3ifn0pdbo");
            builder.AddContent(8, Setting.SettingText);
            builder.CloseElement();

            // The tooltip is shown only on non-mobile layouts and only when there is tooltip text.
            if (!string.IsNullOrEmpty(Setting.ToolTip) && !IsMobile)
            {
                builder.OpenComponent<TooltipComponentJs>(9);
                builder.AddComponentParameter(10, "ToolTipTitle", (string)Loc["SchedulerTitle"]);
                builder.AddComponentParameter(11, "ToolTipText", Setting.ToolTip);
                builder.CloseComponent();
            }

            builder.CloseElement();

            // A null list renders no rows. Sorting by Order keeps the display stable after a
            // replacement has moved an item to the list end.
            foreach (var schedule in (Setting.Schedules ?? []).OrderBy(s => s.Order))
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "col-xl-8");
                builder.AddAttribute(14, "b-u3ifn0pdbo");
                builder.OpenComponent<ScheduleComponent>(15);
                builder.AddComponentParameter(16, "Schedule", schedule);
                // Each foreach iteration has its own schedule variable, so each row's edit
                // callback opens the dialog for that row.
                builder.AddComponentParameter(17, "OnEdit", EventCallback.Factory.Create(this, () => ShowModal(schedule)));
                // The row's toggle reports back here so the JSON is rebuilt before the parent is
                // told.
                builder.AddComponentParameter(18, "ScheduleSettingChanged", EventCallback.Factory.Create(this, OnScheduleToggleChanged));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "col-xl-8");
            builder.AddAttribute(21, "b-u3ifn0pdbo");
            builder.OpenElement(22, "button");
            builder.AddAttribute(23, "type", "button");
            builder.AddAttribute(24, "data-testid", AutomationExtensions.GetAutomationId(this, ADD_SCHEDULE_BUTTON_AUTOMATION_ID));
            builder.AddAttribute(25, "class", "btn btn-primary");
            // Passing null opens the dialog in add mode.
            builder.AddAttribute(26, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowModal(null)));
            builder.AddAttribute(27, "b-u3ifn0pdbo");
            builder.AddContent(28, (string)Loc["AddSchedule"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        #endregion
    }
}
