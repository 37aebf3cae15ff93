/*
 * Drives the dialog for creating or editing one schedule: its name, its start and end times and
 * its days of the week. After the first render it attaches to the bound EditForm's EditContext.
 * The input handlers write into Scheduler and call NotifyFieldChanged, which fires
 * EditContext_OnFieldChanged and recomputes IsValid for the whole form. That recompute includes
 * CheckOverlap, which compares Scheduler with every other schedule in ExistingSchedules that
 * shares a day and puts the first clashing schedule's name in OverlappedSchedule. Save and delete
 * hand off to the OnSave and OnDelete callbacks and then close the dialog. EditForm,
 * ExistingSchedules and both callbacks have to be set by the host before they are used.
 */
using System.Globalization;
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;

public class SchedulerDialogViewModel : WebViewModel
{
    private readonly IComponentDialogService _componentDialogService;
    /// <summary>
    /// Must be bound before the first render finishes, because OnAfterRender reads its EditContext
    /// at that point.
    /// </summary>
    public EditForm EditForm;
    public EditContext EditContext;
    private bool _isValid;
    private string _overlappedSchedule;
    private ValidationMessageStore validationMessageStore;

    /// <summary>
    /// Called by CreateSchedule with the same Scheduler instance that the dialog edited. It must be
    /// assigned before the save button is used.
    /// </summary>
    public Action<ScheduleSettingModel> OnSave { get; set; }
    public Action OnDelete { get; set; }

    private IStringLocalizer<App> _localizer { get; }
    public ScheduleSettingModel Scheduler { get; set; } = new();

    /// <summary>
    /// Entries whose Order equals Scheduler.Order count as the schedule being edited and are left
    /// out of the overlap check.
    /// </summary>
    public IEnumerable<ScheduleSettingModel> ExistingSchedules { get; set; }

    /// <summary>
    /// Display text for the time inputs. It is 12-hour text such as "02:30 PM" when loaded from the
    /// model; the handlers store whatever text the input sends.
    /// </summary>
    public string StartTime { get; set; }

    public string EndTime { get; set; }

    public bool IsValid
    {
        get => _isValid;
        set
        {
            _isValid = value;
            OnPropertyChanged("IsValid");
        }
    }

    public string OverlappedSchedule
    {
        get => _overlappedSchedule;
        set
        {
            _overlappedSchedule = value;
            OnPropertyChanged("OverlappedSchedule");
        }
    }

    public SchedulerDialogViewModel(IProgressService progressService, INavigationManager navigationManager,
        IStringLocalizer<App> localizer,
        IBrowserHelper browserHelper, IComponentDialogService componentDialogService) : base(progressService,
        navigationManager,
        browserHelper)
    {
        _localizer = localizer;
        _componentDialogService = componentDialogService;
    }

    // The dialog opens over a page: the page's back arrow and back action stay as the page set them.
    public override Task OnPreInitializedAsync() => Task.CompletedTask;

    /// <summary>
    /// Only refreshes IsMobile; nothing else is loaded when the dialog opens.
    /// </summary>
    public override async Task OnInitializedAsync() => IsMobile = await _browserHelper.IsMobile();

    public override void Dispose()
    {
    }

    public override void OnAfterRender(bool firstRender)
    {
        // Runs only on the first render, so the field-changed handler is attached once for the
        // life of the dialog.
        if (firstRender)
        {
            EditContext = EditForm.EditContext;
            EditContext.OnFieldChanged += EditContext_OnFieldChanged;
            validationMessageStore = new ValidationMessageStore(EditContext);

            // Both times must be present. For example, Start "14:30" is shown as "02:30 PM"; if
            // either one is missing, both show the "--:-- --" placeholder.
            if (!string.IsNullOrEmpty(Scheduler.Start) && !string.IsNullOrEmpty(Scheduler.End))
            {
                StartTime = DateTime.ParseExact(Scheduler.Start, "HH:mm", CultureInfo.InvariantCulture)
                    .ToString("hh:mm tt", CultureInfo.InvariantCulture);
                EndTime = DateTime.ParseExact(Scheduler.End, "HH:mm", CultureInfo.InvariantCulture)
                    .ToString("hh:mm tt", CultureInfo.InvariantCulture);
            }
            else
            {
                StartTime = "--:-- --";
                EndTime = "--:-- --";
            }
        }

        base.OnAfterRender(firstRender);
    }

    public void CloseDialog()
    {
        _componentDialogService.CloseDialog();
    }

    public void ToggleDay(DayOfWeek dayOfWeek)
    {
        switch (dayOfWeek)
        {
            case DayOfWeek.Sunday:
                Scheduler.Sunday = !Scheduler.Sunday;
                break;
            case DayOfWeek.Monday:
                Scheduler.Monday = !Scheduler.Monday;
                break;
            case DayOfWeek.Tuesday:
                Scheduler.Tuesday = !Scheduler.Tuesday;
                break;
            case DayOfWeek.Wednesday:
                Scheduler.Wednesday = !Scheduler.Wednesday;
                break;
            case DayOfWeek.Thursday:
                Scheduler.Thursday = !Scheduler.Thursday;
                break;
            case DayOfWeek.Friday:
                Scheduler.Friday = !Scheduler.Friday;
                break;
            case DayOfWeek.Saturday:
                Scheduler.Saturday = !Scheduler.Saturday;
                break;
        }

        // The field name is the enum name, such as "Monday", which matches the model's day
        // properties. Notifying it fires the validation recompute.
        EditContext?.NotifyFieldChanged(EditContext.Field(dayOfWeek.ToString()));

        // The overlap check waits until both times have been set.
        if (Scheduler.Start != null && Scheduler.End != null)
        {
            CheckOverlap();
        }
    }

    public void OnStartTimeChanged(string time)
    {
        StartTime = time;
        // Only 24-hour "HH:mm" text such as "07:05" is accepted. Other text updates the display
        // string but leaves Scheduler.Start unchanged.
        if (DateTime.TryParseExact(time, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None,
                out var parsedTime))
        {
            Scheduler.Start = parsedTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            EditContext?.NotifyFieldChanged(EditContext.Field(nameof(Scheduler.Start)));

            if (Scheduler.End != null)
            {
                // End is notified as well, so its field is checked again against the new start and
                // validity is recomputed.
                EditContext?.NotifyFieldChanged(EditContext.Field(nameof(Scheduler.End)));
            }

            if (Scheduler.Start != null && Scheduler.End != null)
            {
                CheckOverlap();
            }
        }
    }

    public void OnEndTimeChanged(string time)
    {
        EndTime = time;
        if (DateTime.TryParseExact(time, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None,
                out var parsedTime))
        {
            Scheduler.End = parsedTime.ToString("HH:mm", CultureInfo.InvariantCulture);

            EditContext?.NotifyFieldChanged(EditContext.Field(nameof(Scheduler.End)));

            if (Scheduler.Start != null && Scheduler.End != null)
            {
                CheckOverlap();
            }
        }
    }


    private async void EditContext_OnFieldChanged(object sender, FieldChangedEventArgs e)
    {
        await CheckFormValidation();
    }

    private async Task CheckFormValidation()
    {
        var valid = AreAllFieldsValid(EditContext);
        IsValid = valid;
    }

    /// <summary>
    /// Every public property of the model must pass the EditContext check and must give a non-null,
    /// non-empty string. A bool false ("False") or a 0 ("0") passes; only null or empty text fails.
    /// After that, the form is valid only if there is no overlap and at least one day is selected.
    /// </summary>
    private bool AreAllFieldsValid(EditContext editContext)
    {
        // Iterate over all properties in the model
        var model = editContext.Model;
        var properties = model.GetType().GetProperties();
        foreach (var property in properties)
        {
            var fieldIdentifier = new FieldIdentifier(model, property.Name);
            bool isValid = editContext?.IsValid(fieldIdentifier) ?? false;
            var value = property.GetValue(model);

            if (!isValid || value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return false;
            }
        }

        // Besides being tested here, the overlap check also refreshes OverlappedSchedule as a side
        // effect.
        CheckOverlap();
        if (!string.IsNullOrEmpty(OverlappedSchedule))
        {
            return false;
        }

        return (Scheduler.Saturday || Scheduler.Sunday || Scheduler.Monday || Scheduler.Tuesday ||
                Scheduler.Wednesday || Scheduler.Thursday || Scheduler.Friday);
    }

    public void HandelNameChanged(string name)
    {
        Scheduler.Name = name;
        EditContext?.NotifyFieldChanged(EditContext.Field(nameof(Scheduler.Name)));
    }

    /// <summary>
    /// Does not check IsValid itself; it passes Scheduler to OnSave and closes the dialog either
    /// way.
    /// </summary>
    public void CreateSchedule()
    {
        OnSave(Scheduler);
        CloseDialog();
    }

    /// <summary>
    /// Returns true when Scheduler's times clash with another schedule that shares a day, and sets
    /// OverlappedSchedule to the first clashing name. Otherwise it clears that name.
    /// </summary>
    public bool CheckOverlap()
    {
        bool hasConflictingTime = false;
        bool hasConflictingDay = false;
        // If either time field fails validation, or there is no EditContext, the name is cleared
        // and the check reports no overlap.
        if (!(EditContext?.IsValid(EditContext.Field(nameof(Scheduler.Start))) ?? false) ||
            !(EditContext?.IsValid(EditContext.Field(nameof(Scheduler.End))) ?? false))
        {
            OverlappedSchedule = string.Empty;
            return hasConflictingTime;
        }

        // When ExistingSchedules is null or empty, OverlappedSchedule keeps its current value.
        if (ExistingSchedules?.Count() > 0)
        {
            var existing = ExistingSchedules.Where(x => x.Order != Scheduler.Order).ToList();
            var schedulesSharingADay = new List<ScheduleSettingModel>();
            foreach (var item in existing)
            {
                var days = Enum.GetValues(typeof(DayOfWeek))
                    .Cast<DayOfWeek>()
                    .Select(x => x.ToString())
                    .ToList();
                foreach (string day in days)
                {
                    // The day property is read by reflection on both models, and both must be
                    // true. The break stops at the first shared day, so each schedule is added at
                    // most once.
                    bool existScheduleDay =
                        typeof(ScheduleSettingModel).GetProperty(day).GetValue(item) is true &&
                        typeof(ScheduleSettingModel).GetProperty(day).GetValue(Scheduler) is true;
                    if (existScheduleDay)
                    {
                        hasConflictingDay = true;
                        schedulesSharingADay.Add(item);
                        break;
                    }
                }
            }

            // Only the schedules that share at least one day are checked for overlapping times.
            existing = schedulesSharingADay;

            if (hasConflictingDay)
            {
                foreach (var schedule in existing)
                {
                    var startTime = DateTime.ParseExact(schedule.Start, "HH:mm", CultureInfo.InvariantCulture);
                    var endTime = DateTime.ParseExact(schedule.End, "HH:mm", CultureInfo.InvariantCulture);
                    var scheduleStartTime =
                        DateTime.ParseExact(Scheduler.Start, "HH:mm", CultureInfo.InvariantCulture);
                    var scheduleEndTime = DateTime.ParseExact(Scheduler.End, "HH:mm", CultureInfo.InvariantCulture);
                    // Example: an existing schedule runs 09:00–10:00. A new 09:30–11:00 matches
                    // this start test. A new 08:30–09:30 matches the end test below. A new
                    // 08:00–11:00 matches the enclosing test. A new 08:00–09:00 matches none, so
                    // touching endpoints do not count as an overlap.
                    if (scheduleStartTime < endTime && scheduleStartTime >= startTime)
                    {
                        hasConflictingTime = true;
                        OverlappedSchedule = schedule.Name;
                        break;
                    }

                    if (scheduleEndTime > startTime && scheduleEndTime <= endTime)
                    {
                        hasConflictingTime = true;
                        OverlappedSchedule = schedule.Name;
                        break;
                    }

                    if (scheduleStartTime <= startTime && scheduleEndTime >= endTime)
                    {
                        hasConflictingTime = true;
                        OverlappedSchedule = schedule.Name;
                        break;
                    }
                }

                if (!hasConflictingTime)
                {
                    OverlappedSchedule = string.Empty;
                }
            }
            else
            {
                OverlappedSchedule = string.Empty;
            }
        }

        // Raised in every path, including the one where no existing schedules were checked.
        OnPropertyChanged("OverlappedSchedule");
        return hasConflictingTime;
    }

    /// <summary>
    /// Calls OnDelete, which must be assigned, and then closes the dialog.
    /// </summary>
    public void DeleteSchedule()
    {
        OnDelete();
        CloseDialog();
    }
}
