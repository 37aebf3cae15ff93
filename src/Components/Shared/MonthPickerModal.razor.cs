/*
 * Renders a read-only text box that, when clicked, opens a dialog for picking a month and a year
 * as radio buttons: months 1 to 12, and years from MinYear to MaxYear. Each radio change writes
 * straight into SelectedMonth and SelectedYear, and the dialog subtitle shows that pending choice.
 * Save closes the dialog, checks the year against the range, refreshes the box text and raises
 * DateChanged. Cancel closes the dialog and raises CancelClicked. SetParametersAsync records
 * whether the parent passed a month or a year. OnParametersSet reads that flag to decide whether
 * to refresh the box text, then fills any missing value with the current month or year.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;

public class MonthPickerModal : ComponentBase
{
    private const string CssScope = "b-o3t4ky4b9o";
    /// <summary>
    /// When true, the dialog markup is emitted ahead of the text box. ShowModal sets it, and both
    /// Save and Cancel clear it.
    /// </summary>
    private bool _showModal = false;

    /// <summary>
    /// The title of the modal.
    /// </summary>
    [Parameter, EditorRequired]
    public required string Title { get; set; }

    /// <summary>
    /// The label to display on the label
    /// </summary>
    [Parameter, EditorRequired]
    public required string LabelText { get; set; }

    /// <summary>
    /// Determines whether the card expiration date picker should be disabled.
    /// </summary>
    [Parameter]
    public bool IsDisabled { get; set; }

    /// <summary>
    /// The minimum year to show in the date list.
    /// </summary>
    [Parameter]
    public int? MinYear { get; set; } = DateTime.Now.Year - 100;

    /// <summary>
    /// The maximum year to show in the date list.
    /// </summary>
    [Parameter]
    public int? MaxYear { get; set; } = DateTime.Now.Year + 100;

    /// <summary>
    /// The initially selected month.
    /// </summary>
    [Parameter]
    public int? SelectedMonth { get; set; }

    /// <summary>
    /// The initially selected year.
    /// </summary>
    [Parameter]
    public int? SelectedYear { get; set; }

    /// <summary>
    /// Callback to retrieve the selected date from the parent component
    /// </summary>
    [Parameter]
    public EventCallback<DateTimeOffset> DateChanged { get; set; }

    /// <summary>
    /// Callback triggered when user clicks the cancel button
    /// </summary>
    [Parameter]
    public EventCallback CancelClicked { get; set; }

    /// <summary>
    /// Text shown in the box, as "MM/yyyy" (for example "07/2030"), or "Date" when the month or the
    /// year is missing.
    /// </summary>
    private string _formattedDate = string.Empty;
    /// <summary>
    /// Set on every parameter update by SetParametersAsync, before OnParametersSet reads it in the
    /// same cycle.
    /// </summary>
    private bool _dateSupplied;

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // While the dialog is closed, only the text box and its two labels render. The inline
        // display:block style makes the dialog visible without any script.
        if (_showModal)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal");
            builder.AddAttribute(2, "tabindex", "-1");
            builder.AddAttribute(3, "role", "dialog");
            builder.AddAttribute(4, "style", "display: block;");
            builder.AddAttribute(5, CssScope);
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "modal-dialog modal-dialog-scrollable modal-dialog-centered card-expiration-picker");
            builder.AddAttribute(8, "role", "document");
            builder.AddAttribute(9, CssScope);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "modal-content");
            builder.AddAttribute(12, CssScope);

            // Header with the title and the currently selected date
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "modal-header card-expiration-picker-header");
            builder.AddAttribute(15, CssScope);
            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row justify-content-center px-3");
            builder.AddAttribute(18, CssScope);
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "col-md-12 p-0 m-0");
            builder.AddAttribute(21, CssScope);
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "title");
            builder.AddAttribute(24, CssScope);
            builder.AddContent(25, Title);
            builder.CloseElement();
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "subtitle");
            builder.AddAttribute(29, CssScope);
            // Shows the pending radio choice rather than the saved text. For example, month 3 and
            // year 2027 give "03/2027", because D2 pads the month to two digits.
            builder.AddContent(30, $"{SelectedMonth:D2}/{SelectedYear}");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Month and year lists
            builder.OpenElement(32, "div");
            builder.AddAttribute(33, "class", "row");
            builder.AddAttribute(34, CssScope);
            builder.AddMarkupContent(35, $"<div class=\"col-6 month-header text-center py-2\" {CssScope}><div {CssScope}>Month</div></div>");
            builder.AddMarkupContent(36, $"<div class=\"col-6 year-header text-center py-2\" {CssScope}><div {CssScope}>Year</div></div>");

            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "col p-0");
            builder.AddAttribute(39, CssScope);
            builder.OpenElement(40, "div");
            builder.AddAttribute(41, "class", "modal-body card-expiration-picker-body px-0");
            builder.AddAttribute(42, CssScope);
            for (var monthNumber = 1; monthNumber <= 12; monthNumber++)
            {
                // The for variable is shared across all iterations, so each lambda needs its own
                // copy. Without it, every month button would pass 13, the value left after the
                // loop ends.
                var month = monthNumber;
                builder.OpenElement(43, "div");
                builder.AddAttribute(44, "class", "row");
                builder.AddAttribute(45, CssScope);
                builder.OpenElement(46, "label");
                builder.AddAttribute(47, "class", "form-check form-check-inline d-flex justify-content-center p-0 py-2");
                builder.AddAttribute(48, CssScope);
                builder.OpenElement(49, "input");
                builder.AddAttribute(50, "class", "form-check-input visually-hidden month-selector");
                builder.AddAttribute(51, "type", "radio");
                builder.AddAttribute(52, "name", "monthRadios");
                builder.AddAttribute(53, "value", month);
                // Picking a month keeps the current SelectedYear. Both values are written without
                // any range check.
                builder.AddAttribute(54, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, _ => UpdateSelectedDate(month, SelectedYear)));
                // A null value leaves the checked attribute out entirely, so only the matching
                // month is marked.
                builder.AddAttribute(55, "checked", month == SelectedMonth ? "checked" : null);
                builder.AddAttribute(56, CssScope);
                builder.CloseElement();
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "option-label");
                builder.AddAttribute(60, CssScope);
                builder.AddContent(61, month.ToString("D2"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "col p-0");
            builder.AddAttribute(65, CssScope);
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "modal-body card-expiration-picker-body px-0");
            builder.AddAttribute(68, CssScope);
            // A null MinYear starts the loop at 0. A null MaxYear makes the comparison false, so
            // no years render. With MinYear 2024 and MaxYear 2034 there are 11 rows; the default
            // parameters give 201 rows around the current year.
            for (var yearNumber = MinYear.GetValueOrDefault(); yearNumber <= MaxYear; yearNumber++)
            {
                // A per-iteration copy for the lambda below, for the same reason as the month
                // loop.
                var year = yearNumber;
                builder.OpenElement(69, "div");
                builder.AddAttribute(70, "class", "row");
                builder.AddAttribute(71, CssScope);
                builder.OpenElement(72, "label");
                builder.AddAttribute(73, "class", "form-check form-check-inline d-flex justify-content-center p-0 py-2");
                builder.AddAttribute(74, CssScope);
                builder.OpenElement(75, "input");
                builder.AddAttribute(76, "id", $"yearRadios_{year}");
                builder.AddAttribute(77, "class", "form-check-input visually-hidden year-selector");
                builder.AddAttribute(78, "type", "radio");
                builder.AddAttribute(79, "name", "yearRadios");
                builder.AddAttribute(80, "value", year);
                // Picking a year keeps the current SelectedMonth.
                builder.AddAttribute(81, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, _ => UpdateSelectedDate(SelectedMonth, year)));
                builder.AddAttribute(82, "checked", year == SelectedYear ? "checked" : null);
                builder.AddAttribute(83, CssScope);
                builder.CloseElement();
                builder.OpenElement(85, "div");
                builder.AddAttribute(86, "class", "option-label");
                builder.AddAttribute(87, CssScope);
                builder.AddContent(88, year);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Footer with the cancel and save buttons
            builder.OpenElement(90, "div");
            builder.AddAttribute(91, "class", "modal-footer card-expiration-picker-footer");
            builder.AddAttribute(92, CssScope);
            builder.OpenElement(93, "button");
            builder.AddAttribute(94, "type", "button");
            builder.AddAttribute(95, "class", "btn btn-transparent px-4");
            builder.AddAttribute(96, "data-bs-dismiss", "modal");
            // Closes the dialog without restoring the month and year that were showing when it
            // opened.
            builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(98, CssScope);
            builder.AddContent(99, "Cancel");
            builder.CloseElement();
            builder.OpenElement(101, "button");
            builder.AddAttribute(102, "type", "button");
            builder.AddAttribute(103, "class", "btn btn-transparent px-4");
            // Validates, formats and reports the pending choice.
            builder.AddAttribute(104, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(105, CssScope);
            builder.AddContent(106, "Save ");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Read-only input that opens the picker
        builder.OpenComponent<InputText>(107);
        builder.AddComponentParameter(108, "class", "form-control");
        builder.AddComponentParameter(109, "id", "floatingDate");
        // The box is read-only, so the only way to change the date is the dialog that its click
        // handler opens.
        builder.AddComponentParameter(110, "readonly", true);
        builder.AddComponentParameter(111, "placeholder", "");
        builder.AddComponentParameter(112, "disabled", IsDisabled);
        builder.AddComponentParameter(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowModal));
        builder.AddComponentParameter(114, "style", "background-color: inherit; cursor: pointer; padding-right: 30px; position: relative;");
        // The box shows _formattedDate, which is updated only when the month or year parameter is
        // set and on a successful Save, not on each radio change.
        builder.AddComponentParameter(115, "Value", _formattedDate);
        // Keeps _formattedDate in step if InputText raises a change. With readonly set, this
        // normally happens only through the dialog path.
        builder.AddComponentParameter(116, "ValueChanged", EventCallback.Factory.Create<string>(this, value => _formattedDate = value));
        // InputText needs this expression to identify the bound field.
        builder.AddComponentParameter(117, "ValueExpression", (Expression<Func<string>>)(() => _formattedDate));
        builder.CloseComponent();
        // Calendar icon pinned to the right edge of the box. The input's padding-right of 30px
        // keeps text from running under it.
        builder.AddMarkupContent(119, $"<label for=\"floatingDate\" style=\"top: 50%; transform: translateY(-50%); position: absolute; right: 0;\" {CssScope}><i class=\"material-icons\" style=\"position: absolute; right: 10px;\" {CssScope}>calendar_today</i></label>");
        builder.OpenElement(120, "label");
        builder.AddAttribute(121, "for", "floatingDate");
        builder.AddAttribute(122, CssScope);
        builder.AddContent(123, LabelText);
        builder.CloseElement();
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// ParameterView holds only the parameters the parent supplied in this render. TryGetValue is
    /// true even when the supplied value is null, so passing SelectedMonth = null still counts as
    /// supplying a date.
    /// </summary>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        _dateSupplied = parameters.TryGetValue<int?>(nameof(SelectedMonth), out _)
            || parameters.TryGetValue<int?>(nameof(SelectedYear), out _);
        return base.SetParametersAsync(parameters);
    }

    protected override void OnParametersSet()
    {
        // The text is refreshed when the parent passed a month or a year, or the first time, while
        // the text is still empty. A parent re-render that passes neither keeps the text from the
        // last Save.
        if (_dateSupplied || _formattedDate.Length == 0)
        {
            SetDisplayText();
        }

        // Defaults are applied after SetDisplayText. If the parent passes no date, the box reads
        // "Date" while the dialog opens on the current month and year.
        SelectedMonth = SelectedMonth ?? DateTime.Now.Month;
        SelectedYear = SelectedYear ?? DateTime.Now.Year;

        base.OnParametersSet();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Changing these triggers a re-render through the event callback, which updates the subtitle
    /// and the checked radios. The box text stays unchanged until Save.
    /// </summary>
    private void UpdateSelectedDate(int? month, int? year)
    {
        SelectedMonth = month;
        SelectedYear = year;
    }

    private void ShowModal()
    {
        _showModal = true;
    }

    private void Save()
    {
        // The dialog closes even when the check below fails. In that case no callback is raised
        // and the box text is left unchanged.
        _showModal = false;

        // A null MinYear or MaxYear makes its comparison false, so that bound is not enforced
        // here.
        if (SelectedYear == null || SelectedMonth == null || SelectedYear < MinYear || SelectedYear > MaxYear)
        {
            return;
        }

        // Always the first day of the month at midnight with a zero offset. For example, month 7
        // and year 2030 give 2030-07-01T00:00:00+00:00.
        var cardExpDate = new DateTimeOffset((int)SelectedYear, (int)SelectedMonth, 1, 0, 0, 0, TimeSpan.Zero);

        SetDisplayText();
        // Not awaited, so Save returns before the parent's handler finishes.
        DateChanged.InvokeAsync(cardExpDate);
    }

    private void Cancel()
    {
        _showModal = false;
        // SelectedMonth and SelectedYear keep whatever the radios last set, so reopening shows
        // that choice while the box still shows the earlier saved text.
        CancelClicked.InvokeAsync();
    }

    private void SetDisplayText()
    {
        // Either value missing gives the placeholder "Date" instead of a partial "MM/".
        if (!SelectedMonth.HasValue || !SelectedYear.HasValue)
        {
            _formattedDate = "Date";
            return;
        }

        _formattedDate = $"{SelectedMonth:D2}/{SelectedYear}";
    }
    #endregion
}
