/*
 * Builds the three-field password form as an EditForm over the view model's ChangePasswordModel,
 * with data-annotation validation, a strength bar and a requirements line. The parent page's three
 * callbacks are copied into this form's view model once at initialization, so the view model, not
 * this component, raises validation, model-change and clear-incorrect notifications upward. On
 * every parameter update the parent's PasswordNotCorrect flag is handed to the view model. Current
 * and new password edits go through view-model handlers, while the confirmation edit is written
 * straight into the model. The EditForm instance itself is handed back to the view model by
 * reference capture.
 */
using System.Linq.Expressions;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ProgressBarComponent = ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared.ProgressBar.ProgressBar;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Profile.ChangePasswordForm
{
    [ChangePasswordForm.InteractiveWebAssemblyNoPrerender]
    public class ChangePasswordForm : AuthenticatedComponent<ViewModels.Profile.ChangePasswordFormViewModel>
    {
        private const string CssScope = "b-wyg74pqwon";

        [Inject] private IStringLocalizer<App> Loc { get; set; }

        [Parameter]
        public EventCallback<bool> OnValidationStateChanged { get; set; }

        [Parameter]
        public EventCallback<ChangePasswordModel> OnModelChanged { get; set; }

        [Parameter]
        public EventCallback OnClearPasswordIncorrect { get; set; }

        [Parameter]
        public bool PasswordNotCorrect { get; set; }

        /// <summary>
        /// OnInitialized runs once per instance, so callbacks the parent changes later are not
        /// copied again; the page's key on this component forces a new instance, and with it a new
        /// copy, when the form is reset. They are assigned before base.OnInitialized so they are in
        /// place when the base initialization runs.
        /// </summary>
        protected override void OnInitialized()
        {
            ViewModel.OnValidationStateChanged = OnValidationStateChanged;
            ViewModel.OnModelChanged = OnModelChanged;
            ViewModel.OnClearPasswordIncorrect = OnClearPasswordIncorrect;
            base.OnInitialized();
        }

        /// <summary>
        /// Runs after OnInitialized and again each time the parent re-renders, so the view model
        /// sees every value of PasswordNotCorrect, including false after the incorrect state is
        /// cleared.
        /// </summary>
        protected override void OnParametersSet()
        {
            // Handle current password check state when parameter changes
            ViewModel.HandleCurrentPasswordCheck(PasswordNotCorrect);
            base.OnParametersSet();
        }

        public const string PROGRESS_BAR_AUTOMATION_ID = "progress-bar";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            // EditForm builds its EditContext from this instance; if the view model swaps in a
            // different model object, EditForm creates a fresh EditContext and validation state
            // restarts.
            builder.AddComponentParameter(1, "Model", ViewModel.ChangePasswordModel);
            builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(changePasswordContext => form =>
            {
                // Validates ChangePasswordModel against its data-annotation attributes and records
                // the messages in the EditContext of the enclosing EditForm.
                form.OpenComponent<DataAnnotationsValidator>(3);
                form.CloseComponent();
                form.AddMarkupContent(4, "\r\n    ");

                form.OpenElement(5, "div");
                form.AddAttribute(6, "class", "row");
                form.AddAttribute(7, CssScope);

                form.OpenElement(8, "div");
                form.AddAttribute(9, "class", "col-12 mb-3");
                form.AddAttribute(10, CssScope);
                form.OpenComponent<FormInputField>(11);
                form.AddComponentParameter(12, "FieldId", "floatingCurrentPassword");
                form.AddComponentParameter(13, "FieldLabel", Loc["CurrentPassword"].Value);
                form.AddComponentParameter(14, "FieldValue", ViewModel.ChangePasswordModel.CurrentPassword);
                // The lambda names the bound model property, the form Blazor uses to build a
                // FieldIdentifier that links this field to its validation messages.
                form.AddComponentParameter(15, "FieldExpression",
                    (Expression<Func<string>>)(() => ViewModel.ChangePasswordModel.CurrentPassword));
                // Edits go through the view model, which can act on them and raise the copied
                // callbacks; with this component as receiver, the form re-renders after the
                // handler completes.
                form.AddComponentParameter(16, "FieldValueChanged",
                    EventCallback.Factory.Create<string>(this, ViewModel.HandleCurrentPasswordChange));
                form.AddComponentParameter(17, "FieldType", "password");
                form.CloseComponent();
                form.CloseElement();

                form.AddMarkupContent(18, "\r\n        ");

                form.OpenElement(19, "div");
                form.AddAttribute(20, "class", "col-12 mb-3");
                form.AddAttribute(21, CssScope);
                form.OpenComponent<FormInputField>(22);
                form.AddComponentParameter(23, "FieldId", "floatingNewPassword");
                form.AddComponentParameter(24, "FieldLabel", Loc["NewPassword"].Value);
                form.AddComponentParameter(25, "FieldValue", ViewModel.ChangePasswordModel.NewPassword);
                form.AddComponentParameter(26, "FieldExpression",
                    (Expression<Func<string>>)(() => ViewModel.ChangePasswordModel.NewPassword));
                form.AddComponentParameter(27, "FieldValueChanged",
                    EventCallback.Factory.Create<string>(this, ViewModel.HandleNewPasswordChange));
                form.AddComponentParameter(28, "FieldType", "password");
                form.CloseComponent();
                form.CloseElement();

                form.AddMarkupContent(29, "\r\n        ");

                form.OpenElement(30, "div");
                form.AddAttribute(31, "class", "col-12 mb-4");
                form.AddAttribute(32, CssScope);
                form.OpenComponent<FormInputField>(33);
                form.AddComponentParameter(34, "FieldId", "floatingConfirmNewPassword");
                form.AddComponentParameter(35, "FieldLabel", Loc["ConfirmNewPassword"].Value);
                form.AddComponentParameter(36, "FieldValue", ViewModel.ChangePasswordModel.ConfirmNewPassword);
                form.AddComponentParameter(37, "FieldExpression",
                    (Expression<Func<string>>)(() => ViewModel.ChangePasswordModel.ConfirmNewPassword));
                form.AddComponentParameter(38, "FieldValueChanged",
                    EventCallback.Factory.Create<string>(this, value =>
                    {
                        ViewModel.ChangePasswordModel.ConfirmNewPassword = value;
                    }));
                form.AddComponentParameter(39, "FieldType", "password");
                form.CloseComponent();
                form.CloseElement();

                form.AddMarkupContent(40, "\r\n        ");

                form.OpenElement(41, "div");
                form.AddAttribute(42, "class", "col-12 mb-4");
                form.AddAttribute(43, CssScope);
                form.OpenElement(44, "div");
                form.AddAttribute(45, CssScope);
                form.AddMarkupContent(46, "<label class=\"mb-1\" b-wyg74pqwon>Strength</label>\r\n                ");
                form.OpenComponent<ProgressBarComponent>(47);
                form.AddComponentParameter(48, "ShowPercentage", false);
                // Read from the view model on each render; ShowPercentage set to false keeps the
                // numeric value hidden.
                form.AddComponentParameter(49, "Percentage", ViewModel.PasswordStrength);
                form.AddComponentParameter(50, "ProgressBarId", "strengthProgressBar");
                form.AddComponentParameter(51, "ProgressBarPercentageId", "percentageProgressBar");
                form.AddComponentParameter(52, "AutomationId", this.GetAutomationId(PROGRESS_BAR_AUTOMATION_ID));
                form.CloseComponent();
                form.CloseElement();
                form.CloseElement();

                form.AddMarkupContent(53, "\r\n        ");

                form.OpenElement(54, "div");
                form.AddAttribute(55, "class", "col-12");
                form.AddAttribute(56, CssScope);
                form.OpenElement(57, "p");
                form.AddAttribute(58, "class", "mb-0");
                form.AddAttribute(59, CssScope);
                // The line reads as the localized requirements label, a colon, the view model's
                // special-character text and a semicolon; for example, a label "Requirements" and
                // text "!@#" give "Requirements: !@#; ".
                form.AddContent(60, Loc["PasswordRequrements"].Value);
                form.AddContent(61, ": ");
                form.AddContent(62, ViewModel.PasswordSpecialCharacters);
                form.AddContent(63, "; ");
                form.CloseElement();
                form.CloseElement();

                form.CloseElement();
            }));
            // The capture must sit after the EditForm's attributes and before CloseComponent. It
            // fires once the EditForm instance exists, so this code does not set
            // ViewModel.ChangePasswordForm during the first build of the tree.
            builder.AddComponentReferenceCapture(64, value =>
            {
                ViewModel.ChangePasswordForm = (EditForm)value;
            });
            builder.CloseComponent();
        }

        /// <summary>
        /// With prerender set to false, this form is not rendered on the server first; it only
        /// becomes active in the browser.
        /// </summary>
        private sealed class InteractiveWebAssemblyNoPrerenderAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(prerender: false);
        }
    }
}
