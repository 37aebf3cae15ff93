/*
 * Renders a modal dialog for creating or editing a weekly schedule: a name field, seven day
 * toggles, start and end time pickers, Close and Create/Update buttons, and a delete icon in edit
 * mode. The markup is built by hand on a RenderTreeBuilder, and each user action is forwarded to
 * SchedulerDialogViewModel, which receives the incoming parameters once in OnInitialized. Day
 * toggle states are read from the Scheduler parameter, while the time values, validity and overlap
 * text come from the view model. The form body is a separate fragment with its own sequence
 * numbering, and each day row sits in a region so every row can reuse the same numbers.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.DevicesPage.ScheduleDialog;

/// <summary>
/// The dialog can also be reached directly at this path, and it renders interactively in
/// WebAssembly with prerendering turned off.
/// </summary>
[Route("/schedule-dialog")]
[WebAssemblyWithoutPrerendering]
public class SchedulerDialog : AuthenticatedComponent<SchedulerDialogViewModel>
{
    /// <summary>
    /// Test ids: the two button ids go through AutomationExtensions.GetAutomationId, while the
    /// toggle id is a prefix that GetToggleAutomationId extends with the day name.
    /// </summary>
    public const string CREATE_UPDATE_SCHEDULER_BUTTON = "btn-create-update-scheduler";
    public const string DELETE_SCHEDULER_BUTTON = "btn-delete-scheduler";
    public const string TOGGLE_BUTTON_AUTOMATION_ID = "btn-toggle";

    /// <summary>
    /// Added as a valueless attribute to each element this component emits itself, including the
    /// raw markup strings, so the component's scoped style selectors match them.
    /// </summary>
    private const string ScopeAttribute = "b-srk5iisl6f";
    private const string LabelClass = "col-4 col-md-3 align-content-center scheduler-label";

    /// <summary>
    /// The order here sets the top-to-bottom order of the day toggle rows, Sunday first.
    /// </summary>
    private static readonly DayOfWeek[] Days =
    {
        DayOfWeek.Sunday,
        DayOfWeek.Monday,
        DayOfWeek.Tuesday,
        DayOfWeek.Wednesday,
        DayOfWeek.Thursday,
        DayOfWeek.Friday,
        DayOfWeek.Saturday
    };

    [Inject] private IStringLocalizer<Resources.App> Loc { get; set; } = null!;

    [Parameter] public ScheduleSettingModel Scheduler { get; set; } = new ();
    
    [Parameter] public IEnumerable<ScheduleSettingModel>? ExistingSchedules { get; set; }

    [Parameter] public Action<ScheduleSettingModel> OnSave { get; set; } = null!;
    
    [Parameter] public Action OnDelete { get; set; } = null!;
    
    [Parameter] public bool IsEditMode { get; set; } = false;

    /// <summary>
    /// The parameters are copied into the view model only here, so values a parent passes on a
    /// later render do not reach the view model.
    /// </summary>
    protected override void OnInitialized()
    {
        ViewModel.Scheduler = Scheduler;
        ViewModel.OnSave = OnSave;
        ViewModel.OnDelete = OnDelete;
        ViewModel.ExistingSchedules = ExistingSchedules;
        base.OnInitialized();
    }
    
    /// <summary>
    /// Lower-cases the enum name, so Monday gives "btn-toggle-monday".
    /// </summary>
    public string GetToggleAutomationId(DayOfWeek dayOfWeek)
    {
        return $"{TOGGLE_BUTTON_AUTOMATION_ID}-{dayOfWeek.ToString().ToLower()}";
    }

    /// <summary>
    /// Sequence numbers 0 to 49 are fixed literals so the renderer can match elements between
    /// renders; the conditional delete block keeps its own numbers whether or not it is emitted.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal-container");
        builder.AddAttribute(2, ScopeAttribute);

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "row image-modal-title");
        builder.AddAttribute(5, ScopeAttribute);
        builder.OpenElement(6, "h4");
        builder.AddAttribute(7, "class", "col d-flex align-items-center justify-content-between");
        builder.AddAttribute(8, ScopeAttribute);
        // In edit mode the title is the schedule's current name; otherwise it is the localized
        // create label.
        builder.AddContent(9, IsEditMode ? ViewModel.Scheduler.Name : Loc["CreateSchedule"].Value);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row image-modal-content");
        builder.AddAttribute(12, ScopeAttribute);
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col d-flex align-items-center justify-content-between");
        builder.AddAttribute(15, ScopeAttribute);
        builder.OpenComponent<EditForm>(16);
        builder.AddComponentParameter(17, "Model", ViewModel.Scheduler);
        builder.AddComponentParameter(18, "class", "col-12");
        // The EditContext argument is ignored, and the fragment is BuildFormContent itself, so the
        // form body is written into the EditForm's child content.
        builder.AddComponentParameter(19, "ChildContent", (RenderFragment<EditContext>)(_ => BuildFormContent));
        // Stores the rendered EditForm instance on the view model each time the reference is
        // captured.
        builder.AddComponentReferenceCapture(20, value => ViewModel.EditForm = (EditForm)value);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(21, "div");
        // In edit mode the delete icon sits at the left and the buttons at the right; without it
        // the buttons alone are pushed to the right.
        builder.AddAttribute(22, "class", "d-flex align-items-center " + (IsEditMode ? "justify-content-between" : "justify-content-end"));
        builder.AddAttribute(23, ScopeAttribute);
        if (IsEditMode)
        {
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "ms-4");
            builder.AddAttribute(26, ScopeAttribute);
            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "material-icons delete-icon");
            builder.AddAttribute(29, "role", "button");
            builder.AddAttribute(30, "data-testid", AutomationExtensions.GetAutomationId(this, DELETE_SCHEDULER_BUTTON));
            // Passing this as the receiver makes the component re-render after the view model's
            // handler runs.
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ViewModel.DeleteSchedule)));
            builder.AddAttribute(32, ScopeAttribute);
            builder.AddContent(33, "delete");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "d-flex justify-content-end");
        builder.AddAttribute(36, ScopeAttribute);
        builder.OpenElement(37, "button");
        builder.AddAttribute(38, "class", "btn btn-secondary rounded-pill m-1");
        builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ViewModel.CloseDialog)));
        builder.AddAttribute(40, ScopeAttribute);
        builder.AddContent(41, Loc["Close"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(42, " ");
        builder.OpenElement(43, "button");
        // Extra padding is added only when the view model reports a mobile layout.
        builder.AddAttribute(44, "class", "btn btn-primary rounded-pill m-1 " + (ViewModel.IsMobile ? "p-2" : ""));
        // Blazor leaves out a boolean attribute set to false, so the button is enabled only while
        // the view model reports the form as valid.
        builder.AddAttribute(45, "disabled", !ViewModel.IsValid);
        builder.AddAttribute(46, "data-testid", AutomationExtensions.GetAutomationId(this, CREATE_UPDATE_SCHEDULER_BUTTON));
        builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(ViewModel.CreateSchedule)));
        builder.AddAttribute(48, ScopeAttribute);
        builder.AddContent(49, IsEditMode ? Loc["UpdateSchedule"].Value : Loc["CreateSchedule"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Runs inside the EditForm as a separate fragment, so its sequence numbers start again at 0
    /// and do not clash with BuildRenderTree's.
    /// </summary>
    private void BuildFormContent(RenderTreeBuilder builder)
    {
        // Registers data-annotation validation on the form's EditContext before the fields are
        // added.
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        builder.OpenElement(1, "div");
        builder.AddAttribute(2, "class", "row mb-4");
        builder.AddAttribute(3, ScopeAttribute);
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", LabelClass);
        builder.AddAttribute(6, ScopeAttribute);
        builder.AddContent(7, Loc["Name"].Value);
        builder.CloseElement();
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "col-8 col-md-5 align-content-center");
        builder.AddAttribute(10, ScopeAttribute);
        builder.OpenComponent<FormInputField>(11);
        builder.AddComponentParameter(12, "FieldId", "Name");
        builder.AddComponentParameter(13, "FieldLabel", Loc["Name"].Value);
        builder.AddComponentParameter(14, "FieldValue", ViewModel.Scheduler.Name);
        // The expression tells the field which model property it stands for so validation messages
        // can be tied to Name; the value itself flows in through FieldValue and changes go back
        // through HandelNameChanged.
        builder.AddComponentParameter(15, "FieldExpression", (Expression<Func<string>>)(() => ViewModel.Scheduler.Name));
        builder.AddComponentParameter(16, "FieldValueChanged", EventCallback.Factory.Create<string>(this, new Action<string>(ViewModel.HandelNameChanged)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        foreach (var day in Days)
        {
            // All seven rows share sequence 17, and the region gives each one its own numbering
            // space so BuildDayToggle can use 0 to 16 every time; rows are matched by position,
            // which holds because Days never changes order.
            builder.OpenRegion(17);
            BuildDayToggle(builder, day);
            builder.CloseRegion();
        }

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "row mb-4");
        builder.AddAttribute(20, ScopeAttribute);
        builder.OpenElement(21, "div");
        builder.AddAttribute(22, "class", LabelClass);
        builder.AddAttribute(23, ScopeAttribute);
        builder.AddContent(24, Loc["StartTime"].Value);
        builder.CloseElement();
        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "col-8 col-md-5");
        builder.AddAttribute(27, ScopeAttribute);
        builder.OpenComponent<TimePicker>(28);
        builder.AddComponentParameter(29, "Time", ViewModel.StartTime);
        builder.AddComponentParameter(30, "FieldId", "StartTime");
        builder.AddComponentParameter(31, "TimeChanged", EventCallback.Factory.Create<string>(this, new Action<string>(ViewModel.OnStartTimeChanged)));
        // The time shown comes from the view model, while the validation expression points at the
        // Start property of the Scheduler parameter.
        builder.AddComponentParameter(32, "FieldExpression", (Expression<Func<string>>)(() => Scheduler.Start));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(33, "div");
        builder.AddAttribute(34, "class", "row");
        builder.AddAttribute(35, ScopeAttribute);
        // A raw markup label built with the same label class and scope attribute as the other
        // labels.
        builder.AddMarkupContent(36, $"<div class=\"{LabelClass}\" {ScopeAttribute}>End Time</div>");
        builder.OpenElement(37, "div");
        builder.AddAttribute(38, "class", "col-8 col-md-5");
        builder.AddAttribute(39, ScopeAttribute);
        builder.OpenComponent<TimePicker>(40);
        builder.AddComponentParameter(41, "Time", ViewModel.EndTime);
        builder.AddComponentParameter(42, "FieldId", "EndTime");
        builder.AddComponentParameter(43, "TimeChanged", EventCallback.Factory.Create<string>(this, new Action<string>(ViewModel.OnEndTimeChanged)));
        builder.AddComponentParameter(44, "FieldExpression", (Expression<Func<string>>)(() => Scheduler.End));
        builder.CloseComponent();
        builder.CloseElement();
        // The message container is always rendered; it gets text only when the view model names an
        // overlapping schedule, and that name is shown in bold after the localized prefix.
        builder.OpenElement(45, "div");
        builder.AddAttribute(46, "class", "validation-message mt-2 overlapping-message");
        builder.AddAttribute(47, ScopeAttribute);
        if (!string.IsNullOrEmpty(ViewModel.OverlappedSchedule))
        {
            builder.AddContent(48, Loc["TimeOverlapping"].Value);
            builder.AddContent(49, " ");
            builder.OpenElement(50, "strong");
            builder.AddAttribute(51, ScopeAttribute);
            builder.AddContent(52, ViewModel.OverlappedSchedule);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildDayToggle(RenderTreeBuilder builder, DayOfWeek day)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row mb-4");
        builder.AddAttribute(2, ScopeAttribute);
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", LabelClass);
        builder.AddAttribute(5, ScopeAttribute);
        builder.AddContent(6, Loc[day.ToString()].Value);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "col-8 col-md-5");
        builder.AddAttribute(9, ScopeAttribute);
        builder.OpenElement(10, "button");
        builder.AddAttribute(11, "type", "button");
        builder.AddAttribute(12, "data-testid", GetToggleAutomationId(day));
        // With Monday active the class reads "btn btn-toggle active mx-2"; when it is inactive the
        // word is dropped, leaving "btn btn-toggle  mx-2".
        builder.AddAttribute(13, "class", "btn btn-toggle " + (IsDayActive(day) ? "active" : "") + " mx-2");
        // The lambda captures this call's day parameter, so each button toggles only its own day.
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ToggleDay(day)));
        builder.AddAttribute(15, ScopeAttribute);
        builder.AddMarkupContent(16, $"<span class=\"toggle-switch\" {ScopeAttribute}></span>");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Reads the flags from the Scheduler parameter rather than from the view model; values outside
    /// the seven named days count as inactive.
    /// </summary>
    private bool IsDayActive(DayOfWeek dayOfWeek) => dayOfWeek switch
    {
        DayOfWeek.Sunday => Scheduler.Sunday,
        DayOfWeek.Monday => Scheduler.Monday,
        DayOfWeek.Tuesday => Scheduler.Tuesday,
        DayOfWeek.Wednesday => Scheduler.Wednesday,
        DayOfWeek.Thursday => Scheduler.Thursday,
        DayOfWeek.Friday => Scheduler.Friday,
        DayOfWeek.Saturday => Scheduler.Saturday,
        _ => false
    };

    /// <summary>
    /// Sets the component's render mode to interactive WebAssembly, with the false argument turning
    /// off prerendering.
    /// </summary>
    private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode { get; } = new InteractiveWebAssemblyRenderMode(false);
    }
}
