/*
 * Shows the cancel-plan questionnaire for the subscription id taken from the route. Every render
 * first puts the localized "CancelPlan" text into the "page-title" section. Once the view model is
 * not busy and has a CancelPlanModel, it renders the cancellation flow's titles and one button per
 * section inside PageError. Clicking a button passes that section's display name and the
 * subscription id to the view model's NavigateToCancellation. The component runs in interactive
 * WebAssembly with prerendering turned off.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.CancelPlan;


[Route("/cancel-plan-questionnaire/{SubscriptionId:long}")]
[CancelPlanQuestionnaire.WebAssemblyWithoutPrerender]
public class CancelPlanQuestionnaire : AuthenticatedComponent<CancelPlanQuestionnaireViewModel>
{      
    public const string CANCEL_QUESTIONNAIRE_TITLE_AUTOMATION_ID = "cancel-questionnaire-title";
    public const string CANCEL_QUESTIONNAIRE_SUBTITLE_AUTOMATION_ID = "cancel-questionnaire-subtitle";
    public const string CANCEL_QUESTIONNAIRE_LIST_TITLE_AUTOMATION_ID = "cancel-questionnaire-list-title";
    public const string CANCEL_QUESTIONNAIRE_OPTION_AUTOMATION_ID = "cancel-questionnaire-option";
    public const string CANCEL_QUESTIONNAIRE_OPTION_NAME_AUTOMATION_ID = "cancel-questionnaire-option-name";

    [Parameter]
    public long SubscriptionId { get; set; }

    /// <summary>
    /// Copies the route id onto the view model before base.OnInitialized runs, so the id is already
    /// set during base initialization.
    /// </summary>
    protected override void OnInitialized()
    {
        ViewModel.SubscriptionId = SubscriptionId;
        base.OnInitialized();
    }

    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The title section is written before the busy check, so the page title appears even while
        // the body is withheld.
        builder.OpenComponent<SectionContent>(0);
        builder.AddComponentParameter(1, nameof(SectionContent.SectionName), "page-title");
        builder.AddComponentParameter(2, nameof(SectionContent.ChildContent),
            (RenderFragment)(title => title.AddContent(3, Loc["CancelPlan"].Value)));
        builder.CloseComponent();

        // Nothing but the title renders while busy or before CancelPlanModel exists.
        // RenderQuestionnaire depends on this guard because it reads CancelPlanModel without a
        // null check.
        if (ViewModel.IsBusy || ViewModel.CancelPlanModel == null)
        {
            return;
        }

        builder.OpenComponent<PageError>(4);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)RenderQuestionnaire);
        builder.CloseComponent();
    }

    /// <summary>
    /// Sequence numbers are fixed literals so Blazor's diff can match nodes across renders. The
    /// gaps (9, 12, 15, ...) are the numbers AddTextBlock uses internally or numbers left unused.
    /// </summary>
    private void RenderQuestionnaire(RenderTreeBuilder builder)
    {
        var flow = ViewModel.CancelPlanModel.CancellationFlow;

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "container p-0 m-0 pb-3 mx-auto");
        // BuildRenderTree returns early while IsBusy is true, so this value is false whenever this
        // method runs, and Blazor omits a boolean attribute set to false.
        builder.AddAttribute(8, "hidden", ViewModel.IsBusy);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row justify-content-center");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-md-6 p-0 m-0 mb-2");
        AddTextBlock(builder, 16, "page-title mb-2", CANCEL_QUESTIONNAIRE_TITLE_AUTOMATION_ID, flow.InitialTitle);
        builder.AddMarkupContent(21, "\n");
        AddTextBlock(builder, 22, "page-subtitle", CANCEL_QUESTIONNAIRE_SUBTITLE_AUTOMATION_ID, flow.InitialSubTitle);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(27, "\n");
        builder.OpenElement(28, "div");
        builder.AddAttribute(29, "class", "row justify-content-center mt-2 mx-1 mb-2");
        AddTextBlock(builder, 31, "col-md-6 m-0 text-white question-text", CANCEL_QUESTIONNAIRE_LIST_TITLE_AUTOMATION_ID, flow.InitialListTitle);
        builder.CloseElement();

        // Every iteration reuses sequence numbers 36–57, and no key is set. Blazor therefore
        // matches option buttons by position between renders.
        foreach (var option in flow.Sections)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "row justify-content-center");
            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-md-6 m-0");

            builder.OpenElement(42, "button");
            builder.AddAttribute(43, "class", "btn btn-secondary option-btn px-3 mt-2 w-100 text-start");
            // Each foreach iteration has its own option variable, so every button's lambda passes
            // its own section's DisplayName.
            builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                new Func<Task>(() => ViewModel.NavigateToCancellation(option.DisplayName, SubscriptionId))));
            // The same automation constant is passed for every option button, so tests can only
            // tell the buttons apart by position.
            builder.AddAttribute(45, "data-testid", this.GetAutomationId(CANCEL_QUESTIONNAIRE_OPTION_AUTOMATION_ID));

            builder.OpenElement(47, "img");
            builder.AddAttribute(48, "class", "option-icon");
            // The icon path is "icons/" followed by IconSource, so an IconSource of "x.svg"
            // becomes "icons/x.svg".
            builder.AddAttribute(49, "src", "icons/" + option.IconSource);
            builder.AddAttribute(50, "alt", option.DisplayName);
            builder.CloseElement();

            builder.AddMarkupContent(52, "\n");
            builder.OpenElement(53, "span");
            builder.AddAttribute(54, "class", "ms-2 fw-normal");
            builder.AddAttribute(55, "data-testid", this.GetAutomationId(CANCEL_QUESTIONNAIRE_OPTION_NAME_AUTOMATION_ID));
            builder.AddContent(57, option.DisplayName);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Writes one div with a class, a data-testid and text, using sequence through sequence+3.
    /// Callers space their start values so these ranges never overlap: 16–19, 22–25 and 31–34.
    /// </summary>
    private void AddTextBlock(RenderTreeBuilder builder, int sequence, string cssClass, string automationId, object? text)
    {
        builder.OpenElement(sequence, "div");
        builder.AddAttribute(sequence + 1, "class", cssClass);
        builder.AddAttribute(sequence + 2, "data-testid", this.GetAutomationId(automationId));
        builder.AddContent(sequence + 3, text);
        builder.CloseElement();
    }

    /// <summary>
    /// Applied to the component as a nested attribute. It yields InteractiveWebAssemblyRenderMode
    /// with prerender false, so rendering happens only in the browser.
    /// </summary>
    private sealed class WebAssemblyWithoutPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
    }
}
