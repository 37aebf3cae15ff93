/*
 * Shows the summary of one camera subscription plan chosen by the plan id in the route, and runs
 * in WebAssembly without prerendering. The route id is handed to the view model on initialization.
 * Rendering then always sets the page title and the page-title section, and draws the rest only
 * once the view model is not busy and holds a selected plan. The body has two SimpleCard
 * components and a fixed Next button that calls the view model's NextStep. One card lists the
 * plan's period, price, descriptions and features; the other shows today's charge and, for annual
 * plans, the savings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.SimpleCard;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.PlanSelection.CameraPlanSelection;

/// <summary>
/// The interpolated route is /camera-plan-summary/{PlanId:int}, so /camera-plan-summary/42 binds
/// PlanId to 42 and non-integer segments do not match.
/// </summary>
[Route($"/camera-plan-summary/{{{nameof(PlanId)}:int}}")]
[CameraPlanSummary.WebAssemblyWithoutPrerendering]
public class CameraPlanSummary : AuthenticatedComponent<CameraPlanSummaryViewModel>
{
    public const string CAMERA_PLAN_SUMMARY_TITLE_AUTOMATION_ID = "plan-summary-title";
    public const string PLAN_TYPE_AUTOMATION_ID = "plan-type";
    public const string PLAN_PRICE_PER_PERIOD_AUTOMATION_ID = "plan-price-per-period";
    public const string PLAN_DESCRIPTION_AUTOMATION_ID = "plan-description";
    public const string FEATURE_LIST_AUTOMATION_ID = "plan-feature-list";
    public const string PLAN_DESCRIPTION_ADDITIONAL_AUTOMATION_ID = "plan-description-additional";
    public const string PLAN_PRICE_AUTOMATION_ID = "plan-price";
    public const string CAMERA_PLAN_NEXT_BUTTON_AUTOMATION_ID = "next-button";
    public const string CAMERA_PLAN_SUMMARY_CONTAINER_AUTOMATION_ID = "camera-plan-summary-container";
    public const string ANNUAL_SAVINGS_AUTOMATION_ID = "annual-savings";

    /// <summary>
    /// Valueless attribute added to every element here, including those written as raw markup, so
    /// scoped styles match.
    /// </summary>
    private const string CssScope = "b-kx9magrkpr";

    [Inject] private IStringLocalizer<Resources.App> Loc { get; set; } = null!;

    [Parameter] public int PlanId { get; set; }

    protected override void OnInitialized()
    {
        // PlanId is copied to the view model before the base initializer is called.
        ViewModel.PlanId = PlanId;
        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Loc["PlanSummary"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<SectionContent>(3);
        builder.AddComponentParameter(4, "SectionName", "page-title");
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(section => section.AddContent(6, Loc["PlanSummary"].Value)));
        builder.CloseComponent();

        // While the view model is busy or has no plan, only the titles render; this check is what
        // lets RenderPage and its card fragments read SelectedSubscriptionPlan without a null
        // test.
        if (ViewModel.IsBusy || ViewModel.SelectedSubscriptionPlan == null)
        {
            return;
        }

        builder.OpenComponent<PageError>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderPage);
        builder.CloseComponent();
    }

    private void RenderPage(RenderTreeBuilder builder)
    {
        var plan = ViewModel.SelectedSubscriptionPlan;

        // Each OpenScopedElement call here reserves four sequence numbers (element, class,
        // optional data-testid, scope), so calls step by four: 0, 4, 8, 12 and then content at 16.
        OpenScopedElement(builder, 0, "div", "container p-0 m-0 mb-5 pb-4 mx-auto", CAMERA_PLAN_SUMMARY_CONTAINER_AUTOMATION_ID);

        OpenScopedElement(builder, 4, "div", "row justify-content-center mb-2");
        OpenScopedElement(builder, 8, "div", "col-md-6 p-0 m-0");
        OpenScopedElement(builder, 12, "div", "page-title", CAMERA_PLAN_SUMMARY_TITLE_AUTOMATION_ID);
        builder.AddContent(16, Loc["SelectedPlan"].Value);
        builder.AddContent(17, ":");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // The first card shows the plan itself, marked checked, with RenderPlanDetails as its
        // body; the second, unchecked, shows today's charge.
        builder.OpenComponent<SimpleCard<SubscriptionPlan>>(18);
        builder.AddComponentParameter(19, "Item", plan);
        builder.AddComponentParameter(20, "IsChecked", true);
        builder.AddComponentParameter(21, "Title", plan.DisplayName);
        builder.AddComponentParameter(22, "CardContent", (RenderFragment)RenderPlanDetails);
        builder.CloseComponent();

        builder.OpenComponent<SimpleCard<SubscriptionPlan>>(23);
        builder.AddComponentParameter(24, "Item", plan);
        builder.AddComponentParameter(25, "IsChecked", false);
        builder.AddComponentParameter(26, "Title", "Today's Charge");
        builder.AddComponentParameter(27, "CardContent", (RenderFragment)RenderTodaysCharge);
        builder.CloseComponent();

        OpenScopedElement(builder, 28, "div", "container m-0 mx-auto fixed-bottom buttons-container");
        OpenScopedElement(builder, 32, "div", "row justify-content-center");
        OpenScopedElement(builder, 36, "div", "col-md-6 m-0");
        builder.OpenElement(40, "button");
        builder.AddAttribute(41, "class", "btn btn-primary rounded-pill mt-3 mb-3 w-100");
        // Next hands control to the view model's NextStep; this component does no navigation of
        // its own.
        builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep));
        builder.AddAttribute(43, "data-testid", this.GetAutomationId(CAMERA_PLAN_NEXT_BUTTON_AUTOMATION_ID));
        builder.AddAttribute(44, CssScope);
        builder.AddContent(45, Loc["Next"].Value);
        // Closes the button, its column, its row and the fixed bottom container; the last
        // CloseElement ends the outer container opened at 0.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderPlanDetails(RenderTreeBuilder builder)
    {
        var plan = ViewModel.SelectedSubscriptionPlan;

        OpenScopedElement(builder, 0, "div", "row");
        OpenScopedElement(builder, 4, "div", "col");
        OpenScopedElement(builder, 8, "p", "card-text card-subscription-type m-0", PLAN_TYPE_AUTOMATION_ID);
        // The period label and the price suffix both follow IsAnnual, e.g. an annual plan priced
        // 99 reads $99 USD/ followed by the Year resource.
        builder.AddContent(12, (plan.IsAnnual ? Loc["Annually"] : Loc["Monthly"]).Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        OpenScopedElement(builder, 13, "div", "row");
        OpenScopedElement(builder, 17, "div", "col d-flex align-items-center");
        OpenScopedElement(builder, 21, "p", "card-title me-1 mb-0", PLAN_PRICE_PER_PERIOD_AUTOMATION_ID);
        builder.AddContent(25, "$");
        builder.AddContent(26, plan.Price);
        builder.AddContent(27, " USD/");
        builder.AddContent(28, (plan.IsAnnual ? Loc["Year"] : Loc["Month"]).Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        OpenScopedElement(builder, 29, "div", "row");
        OpenScopedElement(builder, 33, "div", "col");
        OpenScopedElement(builder, 37, "p", "card-text card-description m-0", PLAN_DESCRIPTION_AUTOMATION_ID);
        builder.AddContent(41, plan.DisplayDescription);
        builder.CloseElement();
        OpenScopedElement(builder, 42, "p", "card-text card-description m-0", PLAN_DESCRIPTION_ADDITIONAL_AUTOMATION_ID);
        builder.AddContent(46, plan.AdditionalDescription);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Raw markup bypasses OpenScopedElement, so the scope attribute is written into the string
        // by hand.
        builder.AddMarkupContent(47, $"<hr {CssScope}>");

        OpenScopedElement(builder, 48, "div", "row");
        OpenScopedElement(builder, 52, "div", "col");
        builder.AddMarkupContent(56, $"<div class=\"card-summary-title mb-3\" {CssScope}>This Plan includes:</div>");
        OpenScopedElement(builder, 57, "ul", "m-0", FEATURE_LIST_AUTOMATION_ID);
        // Every feature reuses sequences 61 to 65; an empty Features list leaves the list element
        // empty.
        foreach (string feature in plan.Features)
        {
            OpenScopedElement(builder, 61, "li", "card-text mt-1");
            builder.AddContent(65, feature);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderTodaysCharge(RenderTreeBuilder builder)
    {
        var plan = ViewModel.SelectedSubscriptionPlan;

        OpenScopedElement(builder, 0, "div", "row");
        OpenScopedElement(builder, 4, "div", "col d-flex align-items-center");
        // Today's charge is the plan price without a period suffix, followed by a fixed (plus tax)
        // note.
        OpenScopedElement(builder, 8, "p", "card-title me-1 mb-0", PLAN_PRICE_AUTOMATION_ID);
        builder.AddContent(12, "$");
        builder.AddContent(13, plan.Price);
        builder.AddContent(14, " USD");
        builder.CloseElement();
        builder.AddMarkupContent(15, $"<p class=\"card-text mb-0 text-white\" {CssScope}>(plus tax)</p>");
        builder.CloseElement();
        builder.CloseElement();

        // Savings show only for annual plans; the localizer formats the Savings resource with
        // ViewModel.AnnualSavings as its argument.
        if (plan.IsAnnual)
        {
            OpenScopedElement(builder, 16, "div", "row");
            OpenScopedElement(builder, 20, "div", "col");
            OpenScopedElement(builder, 24, "p", "card-text card-description m-0", ANNUAL_SAVINGS_AUTOMATION_ID);
            builder.AddContent(28, Loc["Savings", ViewModel.AnnualSavings].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Sequence + 2 is skipped when no automation id is given; gaps are allowed, but each call
    /// keeps all four numbers so the scope attribute never collides with the next caller's element.
    /// </summary>
    private void OpenScopedElement(RenderTreeBuilder builder, int sequence, string elementName, string cssClass, string? automationId = null)
    {
        builder.OpenElement(sequence, elementName);
        builder.AddAttribute(sequence + 1, "class", cssClass);
        if (automationId != null)
        {
            builder.AddAttribute(sequence + 2, "data-testid", this.GetAutomationId(automationId));
        }
        builder.AddAttribute(sequence + 3, CssScope);
    }

    /// <summary>
    /// Private attribute used only by this page to set its render mode; each read of Mode creates a
    /// new mode object.
    /// </summary>
    private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
    }
}
