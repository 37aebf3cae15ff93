/*
 * Shows the cancellation survey for one section, with the section name and subscription id taken
 * from the route and pushed into the view model. The section name fills the "page-title" section.
 * Once the view model is ready and ReasonOptions is loaded, the page renders the view model's
 * title texts, a CheckboxGroup bound to ReasonOptions, and a fixed bottom bar with continue and
 * keep-plan buttons. The continue button is enabled only while AnyAnswerTrue holds.
 * CheckboxGroup's OnAnswerChanged triggers a re-render, so the enabled state follows each answer
 * change.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManagePlan.CancelPlan;


[Route("/cancel-plan-questionnaire/reason/{Section}/{SubscriptionId:long}")]
[CancelPlanSurvey.WebAssemblyWithoutPrerender]
public class CancelPlanSurvey : AuthenticatedComponent<CancelPlanSurveyViewModel>
{
    public const string CANCEL_SURVEY_CONTINUE_BUTTON_AUTOMATION_ID = "cancel-survey-continue-button";
    public const string CANCEL_SURVEY_KEEP_PLAN_BUTTON_AUTOMATION_ID = "cancel-survey-keep-plan-button";
    public const string CANCEL_SURVEY_TITLE_AUTOMATION_ID = "cancel-survey-title";
    public const string CANCEL_SURVEY_SUBTITLE_AUTOMATION_ID = "cancel-survey-subtitle";
    public const string CANCEL_SURVEY_LIST_TITLE_AUTOMATION_ID = "cancel-survey-list-title";

    /// <summary>
    /// Backing field for Section. It lets the setter skip writing to the view model when the same
    /// value arrives again.
    /// </summary>
    private string _section = null!;
    [Parameter]
    public string Section
    {
        get { return _section; }
        set
        {
            // The view model is updated only on a real change. For example, moving from
            // /reason/A/5 to /reason/B/5 sets ViewModel.Section to "B", while re-supplying "A"
            // does nothing.
            if (_section != value)
            {
                _section = value;
                ViewModel.Section = value;
            }
        }
    }

    [Parameter]
    public long SubscriptionId { get; set; }

    protected override void OnInitialized()
    {
        ViewModel.SubscriptionId = SubscriptionId;
        base.OnInitialized();
    }

    [Inject]
    private IStringLocalizer<App> Loc { get; set; } = null!;

    /// <summary>
    /// Reapplies SubscriptionId every time parameters arrive, so a route change to another id on
    /// the same component instance reaches the view model. It then forces a render after base work
    /// finishes.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        ViewModel.SubscriptionId = SubscriptionId;
        await base.OnParametersSetAsync();
        StateHasChanged();
    }

    /// <summary>
    /// True when any non-null option has a non-null Answer that is either a Checkbox answer of true
    /// or a Text answer with non-whitespace content. Options of other types never count. The casts
    /// require Checkbox answers to be bool and Text answers to be string. Example: [Checkbox false,
    /// Text "  "] gives false, and adding Text "price" gives true.
    /// </summary>
    private bool AnyAnswerTrue() => ViewModel.ReasonOptions.Any(q => q is not null && q.Answer is not null &&
    (q.Type == "Checkbox" && (bool)q.Answer ||
    q.Type == "Text" && !string.IsNullOrWhiteSpace((string)q.Answer)));

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SectionContent>(0);
        builder.AddComponentParameter(1, nameof(SectionContent.SectionName), "page-title");
        builder.AddComponentParameter(2, nameof(SectionContent.ChildContent),
            (RenderFragment)(title => title.AddContent(3, ViewModel.Section)));
        builder.CloseComponent();

        // ReasonOptions is part of the guard because RenderSurvey passes it to CheckboxGroup and
        // AnyAnswerTrue enumerates it.
        if (ViewModel.IsBusy || ViewModel.CancelPlanModel == null || ViewModel.ReasonOptions == null)
        {
            return;
        }

        builder.OpenComponent<PageError>(4);
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)RenderSurvey);
        builder.CloseComponent();
    }

    private void RenderSurvey(RenderTreeBuilder builder)
    {
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "container p-0 m-0 mb-5 pb-3 mx-auto");
        builder.AddAttribute(8, "hidden", ViewModel.IsBusy);

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "row justify-content-center");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "col-md-6 p-0 m-0 mb-2");
        AddTextBlock(builder, 16, "page-title", CANCEL_SURVEY_TITLE_AUTOMATION_ID, ViewModel.Title);
        builder.AddMarkupContent(21, "\n");
        AddTextBlock(builder, 22, "page-subtitle py-1", CANCEL_SURVEY_SUBTITLE_AUTOMATION_ID, ViewModel.SubTitle);
        builder.AddMarkupContent(27, "\n");
        // These three AddTextBlock calls occupy sequences 16–19, 22–25 and 28–31, which leaves 33
        // free for the next markup node.
        AddTextBlock(builder, 28, "survey-header p-1 pt-2", CANCEL_SURVEY_LIST_TITLE_AUTOMATION_ID, ViewModel.ListTitle);
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(33, "\n");
        builder.OpenComponent<CheckboxGroup>(34);
        builder.AddComponentParameter(35, "Options", ViewModel.ReasonOptions);
        // Answer changes made inside CheckboxGroup do not re-render this page on their own. This
        // callback calls StateHasChanged so the continue button's disabled state is recomputed.
        builder.AddComponentParameter(36, "OnAnswerChanged", EventCallback.Factory.Create(this, new Action(StateHasChanged)));
        builder.CloseComponent();

        builder.AddMarkupContent(37, "\n");
        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "container m-0 mx-auto fixed-bottom buttons-container");
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "row justify-content-center");
        builder.OpenElement(44, "div");
        builder.AddAttribute(45, "class", "col-md-6 m-0 d-flex justify-content-end");

        builder.OpenElement(47, "button");
        builder.AddAttribute(48, "class", "btn-secondary rounded-pill mt-3 mb-3 px-4");
        // AnyAnswerTrue is evaluated on each render, so the button stays disabled until at least
        // one answer qualifies.
        builder.AddAttribute(49, "disabled", !AnyAnswerTrue());
        builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(ViewModel.ContinueToCancel)));
        builder.AddAttribute(51, "data-testid", this.GetAutomationId(CANCEL_SURVEY_CONTINUE_BUTTON_AUTOMATION_ID));
        builder.AddContent(53, Loc["ContinueToCancel"].Value);
        builder.CloseElement();

        builder.AddMarkupContent(54, "\n");
        builder.OpenElement(55, "button");
        builder.AddAttribute(56, "class", "btn btn-primary rounded-pill mt-3 mb-3 px-4 ms-3");
        // Keep-plan is always enabled, regardless of the answers.
        builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.KeepSubscriptionPlan));
        builder.AddAttribute(58, "data-testid", this.GetAutomationId(CANCEL_SURVEY_KEEP_PLAN_BUTTON_AUTOMATION_ID));
        builder.AddContent(60, Loc["KeepPlan"].Value);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    /// <summary>
    /// Same helper as on the questionnaire page: one div with class, data-testid and text, using
    /// sequence through sequence+3.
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
    /// Makes this page render only in the browser as interactive WebAssembly, with no server
    /// prerender pass.
    /// </summary>
    private sealed class WebAssemblyWithoutPrerenderAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
    }
}
