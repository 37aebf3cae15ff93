/*
 * Hosts the /upload page, which walks the user through importing images in five wizard steps:
 * overview, folder selection, folder details, image upload and completion. State and actions come
 * from the view model inherited from AuthenticatedComponent. This component turns that state into
 * markup and wires its buttons to view-model methods such as NextStep, CancelStep and
 * GoBackToWebApp. BuildRenderTree sets the page title, then hands the wizard to PageError. Each
 * step fragment renders its step component followed by a footer from BuildFooter. The page runs as
 * interactive WebAssembly with prerendering turned off.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Wizard;
using ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages;

[Route("/upload")]
[UploadImages.WebAssemblyWithoutPrerendering]
[Layout(typeof(UploadLayout))]
public class UploadImages : AuthenticatedComponent<UploadImagesViewModel>
{
    /// <summary>
    /// Keys passed with this component to AutomationExtensions.GetAutomationId to build data-testid
    /// values for the container and for the footer buttons of each step.
    /// </summary>
    public const string UPLOAD_IMAGES_CONTAINER = "upload-images-container";
    public const string OVERVIEW_CONTINUE_BUTTON_AUTOMATION_ID = "continue-btn-overview";
    public const string FOLDER_SELECTION_CONTINUE_BUTTON_AUTOMATION_ID = "continue-btn-folder-select";
    public const string UPLOAD_IMAGES_CANCEL_OVERVIEW_STEP_BUTTON_AUTOMATION_ID = "upload-cancel-overview-btn";
    public const string UPLOAD_IMAGES_CANCEL_FOLDER_SELECTION_STEP_BUTTON_AUTOMATION_ID = "upload-cancel-folder-selection-btn";
    public const string UPLOAD_IMAGES_CANCEL_FOLDER_DETAILS_STEP_BUTTON_AUTOMATION_ID = "upload-cancel-folder-details-btn";
    public const string UPLOAD_IMAGES_CANCEL_IMAGE_UPLOAD_STEP_BUTTON_AUTOMATION_ID = "upload-cancel-image-import-btn";
    public const string UPLOAD_IMAGES_IMPORT_MORE_BUTTON_AUTOMATION_ID = "upload-import-more-btn";
    public const string UPLOAD_IMAGES_DONE_BUTTON_AUTOMATION_ID = "upload-done-btn";

    private const string ScopeId = "b-a5heweauv4";

    [Inject] IStringLocalizer<ELLEDEX.Blazor.Consumer.Site.Client.Resources.ImageUpload> Loc { get; set; }
    [Inject] ICookie cookieService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SectionContent>(0);
        builder.AddComponentParameter(1, "SectionName", "page-title");
        // The localized ImageImport text goes both into the layout section named page-title and
        // into PageTitle, which sets the browser document title.
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, Loc["ImageImport"])));
        builder.CloseComponent();

        builder.OpenComponent<PageTitle>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddContent(7, Loc["ImageImport"])));
        builder.CloseComponent();

        // While the view model is busy, only the titles are rendered. The wizard and its footers
        // stay out of the tree until a render happens with IsBusy false.
        if (ViewModel.IsBusy)
        {
            return;
        }

        builder.OpenComponent<PageError>(8);
        // PageError receives the whole wizard as its child content, built by BuildContent.
        builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "container p-0 m-0 mx-auto");
        builder.AddAttribute(12, "data-testid", AutomationExtensions.GetAutomationId(this, UPLOAD_IMAGES_CONTAINER));
        builder.AddAttribute(13, ScopeId);

        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "row justify-content-center");
        builder.AddAttribute(16, ScopeId);

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "col-md-8 d-flex justify-content-center align-items-center flex-column");
        builder.AddAttribute(19, ScopeId);

        builder.OpenComponent<Wizard>(20);
        // The view model's step value is mapped by EnumExtensions.GetWizardStep and cast to int,
        // because the wizard's CurrentStep parameter is given as an integer.
        builder.AddComponentParameter(21, "CurrentStep", (int)EnumExtensions.GetWizardStep(ViewModel.CurrentStep));
        builder.AddComponentParameter(22, "CurrentProgress", ViewModel.CurrentProgress);
        builder.AddComponentParameter(23, "ShowProgress", ViewModel.ShowProgress);
        // The five step fragments are passed in the order the wizard presents them, each under the
        // WizardStep name.
        builder.AddAttribute(24, "WizardStep", (RenderFragment)BuildOverviewStep);
        builder.AddAttribute(52, "WizardStep", (RenderFragment)BuildFolderSelectStep);
        builder.AddAttribute(81, "WizardStep", (RenderFragment)BuildFolderDetailsStep);
        builder.AddAttribute(109, "WizardStep", (RenderFragment)BuildImageUploadStep);
        builder.AddAttribute(137, "WizardStep", (RenderFragment)BuildCompleteStep);
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Each step fragment opens its step component at sequence 0 and then adds the footer, whose
    /// elements use sequences 10 to 34. Content added to a step should use numbers in between, so
    /// that each call site keeps a fixed sequence number for Blazor's diffing.
    /// </summary>
    private void BuildOverviewStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<OverviewStep>(0);
        builder.CloseComponent();

        // Overview has nothing to validate, so its Continue button is never disabled. Cancel calls
        // CancelStep and Continue calls NextStep.
        BuildFooter(builder,
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelStep),
            UPLOAD_IMAGES_CANCEL_OVERVIEW_STEP_BUTTON_AUTOMATION_ID,
            Loc["Cancel"],
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep),
            OVERVIEW_CONTINUE_BUTTON_AUTOMATION_ID,
            Loc["Continue"],
            false);
    }

    private void BuildFolderSelectStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FolderSelectStep>(0);
        builder.CloseComponent();

        // Continue is disabled whenever CanContinue is false, so NextStep cannot be reached from
        // this button until the view model allows it.
        BuildFooter(builder,
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelStep),
            UPLOAD_IMAGES_CANCEL_FOLDER_SELECTION_STEP_BUTTON_AUTOMATION_ID,
            Loc["Cancel"],
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep),
            FOLDER_SELECTION_CONTINUE_BUTTON_AUTOMATION_ID,
            Loc["Continue"],
            !ViewModel.CanContinue);
    }

    private void BuildFolderDetailsStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FolderDetailsStep>(0);
        builder.CloseComponent();

        // The primary automation id is null here, so BuildFooter adds no data-testid to this
        // step's Continue button.
        BuildFooter(builder,
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelStep),
            UPLOAD_IMAGES_CANCEL_FOLDER_DETAILS_STEP_BUTTON_AUTOMATION_ID,
            Loc["Cancel"],
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep),
            null,
            Loc["Continue"],
            !ViewModel.CanContinue);
    }

    private void BuildImageUploadStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ImageUploadStep>(0);
        builder.CloseComponent();

        // The primary caption comes from the view model's UploadImagesStepNextCaption instead of a
        // fixed resource, so its text is whatever the view model supplies on each render. The
        // button still calls NextStep.
        BuildFooter(builder,
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.CancelStep),
            UPLOAD_IMAGES_CANCEL_IMAGE_UPLOAD_STEP_BUTTON_AUTOMATION_ID,
            Loc["Cancel"],
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep),
            null,
            ViewModel.UploadImagesStepNextCaption,
            !ViewModel.CanContinue);
    }

    private void BuildCompleteStep(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CompleteStep>(0);
        // CompleteStep receives NextStep and PreviousStep directly, so it can move the wizard on
        // its own, in addition to the footer buttons.
        builder.AddComponentParameter(1, "NextStep", EventCallback.Factory.Create(this, ViewModel.NextStep));
        builder.AddComponentParameter(2, "PreviousStep", EventCallback.Factory.Create(this, ViewModel.PreviousStep));
        builder.CloseComponent();

        // In this footer the secondary button, labelled ImportMore, calls NextStep, and the
        // primary Done button calls GoBackToWebApp. Neither button is ever disabled.
        BuildFooter(builder,
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.NextStep),
            UPLOAD_IMAGES_IMPORT_MORE_BUTTON_AUTOMATION_ID,
            Loc["ImportMore"],
            EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.GoBackToWebApp),
            UPLOAD_IMAGES_DONE_BUTTON_AUTOMATION_ID,
            Loc["Done"],
            false);
    }

    /// <summary>
    /// Builds the two-button footer used by every step. A secondary pill button sits on the left
    /// and a primary one on the right, each in a col-5 column (col-md-3 on medium screens and up)
    /// under a right-aligned row. Only the primary button can be disabled, and only its automation
    /// id may be null.
    /// </summary>
    private void BuildFooter(
        RenderTreeBuilder builder,
        EventCallback<MouseEventArgs> secondaryClick,
        string secondaryAutomationId,
        string secondaryCaption,
        EventCallback<MouseEventArgs> primaryClick,
        string primaryAutomationId,
        string primaryCaption,
        bool primaryDisabled)
    {
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "col-12");
        builder.AddAttribute(12, ScopeId);

        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "row footer justify-content-end");
        builder.AddAttribute(15, ScopeId);

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "col-md-3  col-5 d-flex justify-content-end ps-0");
        builder.AddAttribute(18, ScopeId);
        builder.OpenElement(19, "button");
        builder.AddAttribute(20, "class", "btn btn-secondary rounded-pill m-0 my-3");
        builder.AddAttribute(21, "onclick", secondaryClick);
        builder.AddAttribute(22, "data-testid", AutomationExtensions.GetAutomationId(this, secondaryAutomationId));
        builder.AddAttribute(23, ScopeId);
        builder.AddContent(24, secondaryCaption);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "col-md-3 col-5 d-flex ps-0");
        builder.AddAttribute(27, ScopeId);
        builder.OpenElement(28, "button");
        builder.AddAttribute(29, "class", "btn btn-primary rounded-pill m-0 my-3");
        // Blazor writes the boolean disabled attribute only when primaryDisabled is true, so
        // passing false leaves the button clickable.
        builder.AddAttribute(30, "disabled", primaryDisabled);
        builder.AddAttribute(31, "onclick", primaryClick);
        // With a null id the data-testid attribute is left out. Skipping sequence 32 is allowed
        // because sequence numbers must stay fixed per call site but need not be contiguous.
        if (primaryAutomationId != null)
        {
            builder.AddAttribute(32, "data-testid", AutomationExtensions.GetAutomationId(this, primaryAutomationId));
        }
        builder.AddAttribute(33, ScopeId);
        builder.AddContent(34, primaryCaption);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Render-mode attribute applied to the page. The false argument turns prerendering off for the
    /// interactive WebAssembly mode.
    /// </summary>
    private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode { get; } = new InteractiveWebAssemblyRenderMode(false);
    }
}
