/*
 * Renders the introductory panel of the upload flow: a localized "Overview" title, a numbered "how
 * it works" list with two entries, a bulleted list of three reminders, and a "do not show again"
 * checkbox. All text comes from the ImageUpload resource through Loc, with each key read through
 * its Value. The checkbox is bound both ways to ViewModel.DoNotShowOverview: its checked state and
 * its icon are read from that property, and a change event writes the new value back and
 * re-renders. The outer container and the checkbox carry data-testid values built from the two
 * public keys.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps
{
    public class OverviewStep : BaseComponent<OverviewStepViewModel>
    {
        /// <summary>
        /// These are public so other code can pass the same key to
        /// AutomationExtensions.GetAutomationId and match the data-testid values emitted below.
        /// </summary>
        public const string OVERVIEW_STEP_CONTAINER = "overview-step-container";
        public const string DO_NOT_SHOW_OVERVIEW_CHECKBOX = "do-not-show-overview-checkbox";
        /// <summary>
        /// Added as a valueless attribute to each element and joined into each raw markup string,
        /// so style rules keyed on it apply to every node of this component.
        /// </summary>
        private const string CssScope = "b-3dlqvuhj3g";
        [Inject]
        private IStringLocalizer<ImageUpload> Loc { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are literal constants that rise in source order. The renderer diffs
            // successive renders by them, so renumbering or reusing one in this method would pair
            // the wrong frames.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-9 flex-grow-1");
            builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, OVERVIEW_STEP_CONTAINER));
            builder.AddAttribute(3, CssScope);

            // Header
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-md-9");
            builder.AddAttribute(6, CssScope);
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "row header");
            builder.AddAttribute(9, CssScope);
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row title pb-3 ps-4");
            builder.AddAttribute(12, CssScope);
            builder.AddContent(13, Loc["Overview"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(14, "\n\n  ");

            // Body
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "row body scrollable-content");
            builder.AddAttribute(17, CssScope);
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col px-4");
            builder.AddAttribute(20, "style", "margin-right:10%;");
            builder.AddAttribute(21, CssScope);
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "row subtitle pb-2");
            builder.AddAttribute(24, CssScope);
            builder.AddContent(25, Loc["HowItWorks"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(26, "\n      ");
            builder.OpenElement(27, "div");
            builder.AddAttribute(28, "class", "row content");
            builder.AddAttribute(29, CssScope);

            // type 1 numbers the two items with decimal digits.
            builder.OpenElement(30, "ol");
            builder.AddAttribute(31, "type", "1");
            builder.AddAttribute(32, "class", "ps-3");
            builder.AddAttribute(33, CssScope);
            builder.OpenElement(34, "li");
            builder.AddAttribute(35, "class", "pb-3");
            builder.AddAttribute(36, CssScope);
            builder.OpenElement(37, "h2");
            builder.AddAttribute(38, "class", "inline-header");
            builder.AddAttribute(39, CssScope);
            builder.AddContent(40, Loc["UploadImages"].Value);
            // The colon is a separate text frame added after the localized header, so it is shown
            // whatever the resource string holds.
            builder.AddContent(41, ":");
            builder.CloseElement();
            builder.AddMarkupContent(42, "\n            ");
            builder.OpenElement(43, "p");
            builder.AddAttribute(44, "class", "inline-content");
            builder.AddAttribute(45, CssScope);
            builder.AddContent(46, Loc["UploadImagesDescription"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(47, "\n          ");
            builder.OpenElement(48, "li");
            builder.AddAttribute(49, CssScope);
            builder.OpenElement(50, "h2");
            builder.AddAttribute(51, "class", "inline-header");
            builder.AddAttribute(52, CssScope);
            builder.AddContent(53, Loc["CreateSelectFolder"].Value);
            builder.AddContent(54, ":");
            builder.CloseElement();
            builder.AddMarkupContent(55, "\n            ");
            builder.OpenElement(56, "p");
            builder.AddAttribute(57, "class", "inline-content");
            builder.AddAttribute(58, CssScope);
            builder.AddContent(59, Loc["CreateSelectFolderDescription"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(60, "\n\n        ");

            builder.OpenElement(61, "h2");
            builder.AddAttribute(62, "class", "ps-0 mb-1");
            builder.AddAttribute(63, CssScope);
            builder.AddContent(64, Loc["HelpfulReminders"].Value);
            builder.AddContent(65, ":");
            builder.CloseElement();
            builder.AddMarkupContent(66, "\n        ");
            builder.OpenElement(67, "ul");
            builder.AddAttribute(68, "class", "ps-4");
            builder.AddAttribute(69, CssScope);
            builder.OpenElement(70, "li");
            builder.AddAttribute(71, CssScope);
            builder.AddContent(72, Loc["HelpfulRemindersDescription1"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(73, "\n          ");
            builder.OpenElement(74, "li");
            builder.AddAttribute(75, CssScope);
            builder.AddContent(76, Loc["HelpfulRemindersDescription2"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(77, "\n          ");
            builder.OpenElement(78, "li");
            builder.AddAttribute(79, CssScope);
            builder.AddContent(80, Loc["HelpfulRemindersDescription3"].Value);
            builder.CloseElement();
            // These four closes end, in order, the reminders list, the content row, the padded
            // column and the body row. Each close pairs with the latest element still open.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(81, "\n  ");

            // "Do not show again" checkbox
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "row checkbox");
            builder.AddAttribute(84, CssScope);
            builder.OpenElement(85, "label");
            builder.AddAttribute(86, CssScope);
            // The label wraps the input, the icon and the text, so a click anywhere on it toggles
            // the hidden input and raises its change event.
            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "form-check d-flex align-items-center p-0 py-3");
            builder.AddAttribute(89, CssScope);
            builder.OpenElement(90, "input");
            builder.AddAttribute(91, "type", "checkbox");
            builder.AddAttribute(92, "class", "hidden-checkbox");
            builder.AddAttribute(93, "data-testid", AutomationExtensions.GetAutomationId(this, DO_NOT_SHOW_OVERVIEW_CHECKBOX));
            // For a bool, FormatValue yields the bool itself, and the renderer leaves the checked
            // attribute out when it is false.
            builder.AddAttribute(94, "checked", BindConverter.FormatValue(ViewModel.DoNotShowOverview, culture: null));
            // The binder parses the change event's value as a bool and stores it in the view
            // model. Because the receiver is this component, it re-renders afterwards, which swaps
            // the icon below.
            builder.AddAttribute(95, "onchange", EventCallback.Factory.CreateBinder(
                this,
                (bool value) => ViewModel.DoNotShowOverview = value,
                ViewModel.DoNotShowOverview,
                culture: null));
            // Marks checked as the attribute that the onchange handler updates, so the renderer
            // keeps the browser's checked state in step with the view model's value. It applies to
            // the attribute just added, so it must follow that attribute.
            builder.SetUpdatesAttributeName("checked");
            builder.AddAttribute(96, CssScope);
            builder.CloseElement();
            builder.AddMarkupContent(97, "\n        ");
            builder.OpenElement(98, "i");
            builder.AddAttribute(99, "class", "material-icons checkbox-default checkbox pe-3");
            builder.AddAttribute(100, CssScope);
            // The two branches use different sequence numbers, 101 and 102, so the diff sees a
            // changed frame and replaces the span. For example, ticking the box sets
            // DoNotShowOverview to true, and the next render emits frame 101 with the check_box
            // icon in the accent colour.
            if (ViewModel.DoNotShowOverview)
            {
                builder.AddMarkupContent(101, "<span style=\"color: var(--pri-50)\" " + CssScope + ">check_box</span>");
            }
            else
            {
                builder.AddMarkupContent(102, "<span " + CssScope + ">check_box_outline_blank</span>");
            }
            builder.CloseElement();
            builder.AddMarkupContent(103, "\n            ");
            builder.AddContent(104, Loc["DoNotShowAgain"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
