/*
 * Builds the profile editing page in C# with a RenderTreeBuilder instead of Razor markup.
 * BuildRenderTree places the localized title into the "page-title" section, stops there while the
 * view model is busy, and otherwise hands BuildProfileContent to PageError. BuildProfileContent
 * wraps an EditForm around ViewModel.UserProfile and stores the form instance on the view model.
 * BuildFormContent then lays out the validator, the text inputs, the country and state dropdowns,
 * and the action buttons. Each field goes through RenderFormInputField or RenderDropdownField,
 * which open their own regions. Edits either assign straight into UserProfile or go through view
 * model handlers, and the page runs as interactive WebAssembly without prerendering.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Profile;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.Profile
{
    /// <summary>
    /// The render mode comes from the private nested attribute declared at the bottom of this
    /// class, which is reachable here because it is nested inside Profile.
    /// </summary>
    [Route("/profile")]
    [Profile.WebAssemblyWithoutPrerenderingAttribute]
    public class Profile: AuthenticatedComponent<ProfileViewModel>
    {
        #region Constants

        /// <summary>
        /// These automation identifiers are public constants, so they can be referenced outside the
        /// class. Each one is passed through GetAutomationId before it reaches an input, dropdown
        /// or button.
        /// </summary>
        public const string BUTTON_PROFILE_SAVE_SETTINGS_AUTOMATION_ID = "btn-profile-save-settings";
        public const string BUTTON_PROFILE_CHANGE_PASSWORD_AUTOMATION_ID = "btn-profile-change-password";
        public const string BUTTON_PROFILE_DELETE_ACCOUNT_AUTOMATION_ID = "btn-profile-delete-account";
        public const string INPUT_FIRST_NAME_ACCOUNT_AUTOMATION_ID = "input-first-name";
        public const string INPUT_LAST_NAME_ACCOUNT_AUTOMATION_ID = "input-last-name";
        public const string INPUT_ADDRESS_ACCOUNT_AUTOMATION_ID = "input-adress";
        public const string INPUT_UNIT_ACCOUNT_AUTOMATION_ID = "input-unit";
        public const string DROPDOWN_COUNTRY_ACCOUNT_AUTOMATION_ID = "dropdown-country";
        public const string INPUT_CITY_ACCOUNT_AUTOMATION_ID = "input-city";
        public const string DROPDOWN_STATE_ACCOUNT_AUTOMATION_ID = "dropdown-state";
        public const string INPUT_ZIP_CODE_ACCOUNT_AUTOMATION_ID = "input-zip";
        public const string INPUT_PRIMARY_PHONE_ACCOUNT_AUTOMATION_ID = "input-primary-phone";
        public const string INPUT_SECONDARY_PHONE_ACCOUNT_AUTOMATION_ID = "input-secondary-phone";
        public const string INPUT_EMAIL_ACCOUNT_AUTOMATION_ID = "input-email";
        public const string INPUT_CONFIRM_EMAIL_ACCOUNT_AUTOMATION_ID = "input-confirm-email";

        /// <summary>
        /// Raw markup is inserted after every dropdown's select to draw the expand icon, absolutely
        /// positioned at the right edge and vertically centered. The markup is identical for every
        /// dropdown.
        /// </summary>
        private const string EXPAND_ICON_LABEL_MARKUP =
            "<label for=\"floatingDate\" style=\"top: 50%; transform: translateY(-50%); position: absolute; right: 0;\">" +
            "<i class=\"material-icons\" style=\"position: absolute; right: 10px;\">expand_more</i></label>";

        #endregion

        #region Private Properties

        /// <summary>
        /// Indexing Loc returns a LocalizedString. Where a plain string is required, such as a
        /// component parameter typed as object, the code reads .Value explicitly.
        /// </summary>
        [Inject]
        private IStringLocalizer<App> Loc { get; set; }

        #endregion

        #region Rendering

        /// <summary>
        /// The render tree is written by hand, so each sequence number must stay a fixed constant
        /// tied to its source position. Blazor diffs frames by these numbers, and computing them at
        /// runtime would defeat that diffing.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Set Page Title
            builder.OpenComponent<SectionContent>(0);
            // SectionContent sends its child content to whichever SectionOutlet uses the same
            // section name. The title therefore shows up outside this page's own markup.
            builder.AddComponentParameter(1, "SectionName", "page-title");
            builder.AddComponentParameter(2, "ChildContent", new RenderFragment(titleBuilder => titleBuilder.AddContent(0, Loc["Profile"].Value)));
            builder.CloseComponent();

            // While the view model is busy, only the title is rendered. The EditForm does not
            // exist yet, so ViewModel.UserProfileForm is not captured until a render after IsBusy
            // becomes false.
            if (ViewModel.IsBusy)
            {
                return;
            }

            builder.OpenComponent<PageError>(3);
            // The method group converts to a RenderFragment, so the form content is built whenever
            // PageError renders its ChildContent.
            builder.AddComponentParameter(4, "ChildContent", new RenderFragment(BuildProfileContent));
            builder.CloseComponent();
        }

        private void BuildProfileContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container p-0 m-0 w-100");
            // Blazor emits a boolean attribute only when it is true, so hidden is present only
            // while IsBusy is true.
            builder.AddAttribute(2, "hidden", ViewModel.IsBusy);
            builder.OpenComponent<EditForm>(3);
            builder.AddComponentParameter(4, "Model", ViewModel.UserProfile);
            // The EditContext argument is ignored. The lambda returns BuildFormContent as a
            // fragment, and that fragment reads the model through ViewModel instead of through the
            // context.
            builder.AddComponentParameter(5, "ChildContent", new RenderFragment<EditContext>(context => BuildFormContent));
            // The reference capture hands the EditForm instance to the view model. If the captured
            // component is not an EditForm, the "as" cast stores null instead.
            builder.AddComponentReferenceCapture(6, value => { ViewModel.UserProfileForm = value as EditForm; });
            builder.CloseComponent();
            builder.CloseElement();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Placed inside the EditForm, this validator connects the data annotation attributes
            // on UserProfile to the cascaded EditContext. The ValidationMessage components further
            // down rely on it for the errors they display.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();

            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row justify-content-center");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-md-8 justify-content-center align-items-center d-flex flex-column");
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "card w-100 py-2 px-0");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row");

            // Each field receives its own outer sequence number (11 to 22), and the helper opens a
            // region. Numbering inside the helper can therefore restart at 0 on every call without
            // colliding. The getter expression names the bound property for validation, and the
            // callback writes the typed value back into UserProfile.
            RenderFormInputField(builder, 11, "col-12 col-md-6 mb-3", "floatingInputFirstName",
                Loc["FirstName"],
                ViewModel.UserProfile.FirstName,
                () => ViewModel.UserProfile.FirstName,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.FirstName = value; }),
                this.GetAutomationId(INPUT_FIRST_NAME_ACCOUNT_AUTOMATION_ID));

            RenderFormInputField(builder, 12, "col-12 col-md-6 mb-3", "floatingInputLastName",
                Loc["LastName"],
                ViewModel.UserProfile.LastName,
                () => ViewModel.UserProfile.LastName,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.LastName = value; }),
                this.GetAutomationId(INPUT_LAST_NAME_ACCOUNT_AUTOMATION_ID));

            RenderFormInputField(builder, 13, "col-12 col-md-6 mb-3", "floatingInputAddress1",
                Loc["Address"],
                ViewModel.UserProfile.Address1,
                () => ViewModel.UserProfile.Address1,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.Address1 = value; }),
                this.GetAutomationId(INPUT_ADDRESS_ACCOUNT_AUTOMATION_ID),
                maxLength: 128);

            // Optional fields build their label by interpolation, giving the localized field name
            // followed by the localized word for optional in parentheses.
            RenderFormInputField(builder, 14, "col-12 col-md-6 mb-3", "floatingInputAddress2",
                $"{Loc["UnitApartment"]} ({Loc["Optional"]})",
                ViewModel.UserProfile.Address2,
                () => ViewModel.UserProfile.Address2,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.Address2 = value; }),
                this.GetAutomationId(INPUT_UNIT_ACCOUNT_AUTOMATION_ID),
                maxLength: 128);

            // The country is assigned before HandleCountryChanged is awaited, so the handler
            // already sees the new value. The whole lambda runs inside one EventCallback, so the
            // page re-renders only after both steps finish.
            RenderDropdownField(builder, 15, "col-12 col-md-6 mb-3", "form-control", "floatingInputCountry",
                this.GetAutomationId(DROPDOWN_COUNTRY_ACCOUNT_AUTOMATION_ID),
                ViewModel.UserProfile.Country,
                async value =>
                {
                    ViewModel.UserProfile.Country = value;
                    await ViewModel.HandleCountryChanged();
                },
                () => ViewModel.UserProfile.Country,
                BuildCountryOptions,
                Loc["Country"],
                "validation-message position-absolute translate-middle-y mt-2");

            RenderFormInputField(builder, 16, "col-6 col-md-6 mb-3 mx-0", "floatingInputCity",
                Loc["City"],
                ViewModel.UserProfile.City,
                () => ViewModel.UserProfile.City,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.City = value; }),
                this.GetAutomationId(INPUT_CITY_ACCOUNT_AUTOMATION_ID),
                maxLength: 40);

            // The state column has no mb-3 and its select uses mb-0, unlike the other fields. It
            // also uses its own validation class, and both its label and its placeholder text come
            // from the view model.
            RenderDropdownField(builder, 17, "col-6 col-md-6 mx-0", "form-control mb-0", "floatingInputState",
                this.GetAutomationId(DROPDOWN_STATE_ACCOUNT_AUTOMATION_ID),
                ViewModel.UserProfile.State,
                async value =>
                {
                    // The state is stored first and StateZipChanged is awaited afterwards, so that
                    // method reads the updated value.
                    ViewModel.UserProfile.State = value;
                    await ViewModel.StateZipChanged();
                },
                () => ViewModel.UserProfile.State,
                BuildStateOptions,
                ViewModel.StateProvinceFieldLabel,
                "state-validation-message");

            // The zip field does not assign the value itself; HandleZipChange receives the raw
            // input instead. Its label and MaxLength are read from the view model on every render
            // rather than being fixed here.
            RenderFormInputField(builder, 18, "col-12 col-md-6 mb-3", "floatingInputZip",
                ViewModel.PostalCodeFieldLabel,
                ViewModel.UserProfile.PostalCode,
                () => ViewModel.UserProfile.PostalCode,
                EventCallback.Factory.Create<string>(this, new Func<string, Task>(ViewModel.HandleZipChange)),
                this.GetAutomationId(INPUT_ZIP_CODE_ACCOUNT_AUTOMATION_ID),
                maxLength: ViewModel.PostalCodeMaxLength);

            // Setting isPhone makes the helper pass a tel field type and IsNumeric, and the
            // 10-character limit is applied through MaxLength.
            RenderFormInputField(builder, 19, "col-12 col-md-6 mb-3", "floatingInputPrimaryPhone",
                Loc["PrimaryPhone"],
                ViewModel.UserProfile.PrimaryPhone,
                () => ViewModel.UserProfile.PrimaryPhone,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.PrimaryPhone = value; }),
                this.GetAutomationId(INPUT_PRIMARY_PHONE_ACCOUNT_AUTOMATION_ID),
                maxLength: 10,
                isPhone: true);

            RenderFormInputField(builder, 20, "col-12 col-md-6 mb-3", "floatingInputSecondaryPhone",
                $"{Loc["SecondaryPhone"]} ({Loc["Optional"]})",
                ViewModel.UserProfile.SecondaryPhone,
                () => ViewModel.UserProfile.SecondaryPhone,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.SecondaryPhone = value; }),
                this.GetAutomationId(INPUT_SECONDARY_PHONE_ACCOUNT_AUTOMATION_ID),
                maxLength: 10,
                isPhone: true);

            // Email input goes to HandleEmailChange instead of being assigned directly, while
            // ConfirmEmail below is a plain assignment.
            RenderFormInputField(builder, 21, "col-12 col-md-6 mb-3", "floatingInputEmail",
                Loc["Email"],
                ViewModel.UserProfile.Email,
                () => ViewModel.UserProfile.Email,
                EventCallback.Factory.Create<string>(this, new Func<string, Task>(ViewModel.HandleEmailChange)),
                this.GetAutomationId(INPUT_EMAIL_ACCOUNT_AUTOMATION_ID),
                maxLength: 64);

            RenderFormInputField(builder, 22, "col-12 col-md-6 mb-3", "floatingInputConfirmEmail",
                Loc["ConfirmEmail"],
                ViewModel.UserProfile.ConfirmEmail,
                () => ViewModel.UserProfile.ConfirmEmail,
                EventCallback.Factory.Create<string>(this, value => { ViewModel.UserProfile.ConfirmEmail = value; }),
                this.GetAutomationId(INPUT_CONFIRM_EMAIL_ACCOUNT_AUTOMATION_ID),
                maxLength: 64);

            // row, card-body, card
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // The button bar stays inside the column div but is styled fixed-bottom, so it is
            // pinned to the bottom of the viewport.
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "container container-md fixed-bottom m-0 mb-4 btn-background w-100");

            builder.OpenComponent<Button>(25);
            builder.AddComponentParameter(26, "ButtonStyle", ButtonStyle.outlined);
            builder.AddComponentParameter(27, "AutomationId", this.GetAutomationId(BUTTON_PROFILE_CHANGE_PASSWORD_AUTOMATION_ID));
            builder.AddComponentParameter(28, "ButtonText", Loc["ChangePassword"].Value);
            // Because the callback is created with this as the receiver, the page re-renders after
            // the handler completes. The same holds for the other two buttons.
            builder.AddComponentParameter(29, "OnButtonClick", EventCallback.Factory.Create(this, new Action(ViewModel.NavigateToChangePassword)));
            builder.CloseComponent();

            builder.OpenComponent<Button>(30);
            builder.AddComponentParameter(31, "ButtonStyle", ButtonStyle.destructive);
            builder.AddComponentParameter(32, "AutomationId", this.GetAutomationId(BUTTON_PROFILE_DELETE_ACCOUNT_AUTOMATION_ID));
            builder.AddComponentParameter(33, "ButtonText", "Delete My Account");
            builder.AddComponentParameter(34, "OnButtonClick", EventCallback.Factory.Create(this, new Func<Task>(ViewModel.NavigateToDeleteAccountAsync)));
            builder.CloseComponent();

            builder.OpenComponent<Button>(35);
            builder.AddComponentParameter(36, "ButtonStyle", ButtonStyle.primary);
            builder.AddComponentParameter(37, "AutomationId", this.GetAutomationId(BUTTON_PROFILE_SAVE_SETTINGS_AUTOMATION_ID));
            builder.AddComponentParameter(38, "ButtonText", Loc["SaveSettings"].Value);
            // Disabled is recomputed from CanSave only when this component renders. Field
            // callbacks bound to this page trigger such a render after each change.
            builder.AddComponentParameter(39, "Disabled", !ViewModel.CanSave());
            builder.AddComponentParameter(40, "OnButtonClick", EventCallback.Factory.Create(this, new Func<Task>(ViewModel.HandleFormSubmit)));
            builder.CloseComponent();

            builder.CloseElement();

            // column, centered row
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The first option is a disabled placeholder whose value is the literal text "null" rather
        /// than a null reference. Being disabled, it cannot be chosen again once a real country is
        /// picked.
        /// </summary>
        private void BuildCountryOptions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "option");
            builder.AddAttribute(1, "class", "address-dropdown");
            builder.AddAttribute(2, "value", "null");
            builder.AddAttribute(3, "disabled");
            builder.AddAttribute(4, "selected");
            builder.AddContent(5, Loc["SelectYourCountry"].Value);
            builder.CloseElement();

            // Every iteration reuses sequence numbers 6 to 9, which is the expected pattern for
            // loops in hand-written render trees. No @key is set, so options are diffed by
            // position.
            foreach (var c in ViewModel.Countries)
            {
                builder.OpenElement(6, "option");
                builder.AddAttribute(7, "class", "address-dropdown");
                builder.AddAttribute(8, "value", c.CountryCode);
                builder.AddContent(9, c.CountryName);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The state placeholder works like the country one, except that value is added as a bare
        /// boolean attribute and its text comes from DefaultStateProvinceLabel.
        /// </summary>
        private void BuildStateOptions(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "option");
            builder.AddAttribute(1, "class", "address-dropdown");
            builder.AddAttribute(2, "value");
            builder.AddAttribute(3, "disabled");
            builder.AddAttribute(4, "selected");
            builder.AddContent(5, ViewModel.DefaultStateProvinceLabel);
            builder.CloseElement();

            foreach (var c in ViewModel.States)
            {
                builder.OpenElement(6, "option");
                builder.AddAttribute(7, "class", "address-dropdown");
                builder.AddAttribute(8, "value", c.Code);
                builder.AddContent(9, c.Name);
                builder.CloseElement();
            }
        }

        /// <summary>
        /// The region isolates this helper's sequence numbers from its caller's. Optional
        /// parameters are added only when requested, so FormInputField keeps its own defaults
        /// otherwise. For example, the city field adds MaxLength 40 at sequence 10, while first
        /// name skips sequences 8 to 10 entirely.
        /// </summary>
        private void RenderFormInputField(RenderTreeBuilder builder, int sequence, string columnClass, string fieldId,
            string fieldLabel, string fieldValue, Expression<Func<string>> fieldExpression,
            EventCallback<string> fieldValueChanged, string automationId, int? maxLength = null, bool isPhone = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.OpenComponent<FormInputField>(2);
            builder.AddComponentParameter(3, "FieldId", fieldId);
            builder.AddComponentParameter(4, "FieldLabel", fieldLabel);
            builder.AddComponentParameter(5, "FieldValue", fieldValue);
            builder.AddComponentParameter(6, "FieldExpression", fieldExpression);
            builder.AddComponentParameter(7, "FieldValueChanged", fieldValueChanged);
            if (isPhone)
            {
                builder.AddComponentParameter(8, "FieldType", "tel");
                builder.AddComponentParameter(9, "IsNumeric", true);
            }
            // MaxLength is added only when a value is supplied, so passing null leaves the
            // parameter unset instead of setting it to zero.
            if (maxLength.HasValue)
            {
                builder.AddComponentParameter(10, "MaxLength", maxLength.Value);
            }
            builder.AddComponentParameter(11, "AutomationId", automationId);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// InputSelect needs Value, ValueChanged and ValueExpression together for two-way binding,
        /// and InputBase throws if ValueExpression is missing. The same expression also drives the
        /// ValidationMessage, so both refer to the same model property.
        /// </summary>
        private void RenderDropdownField(RenderTreeBuilder builder, int sequence, string columnClass, string selectClass,
            string selectId, string automationId, string value, Func<string, Task> setValue,
            Expression<Func<string>> valueExpression, RenderFragment options, string labelText, string validationClass)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", columnClass);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "form-floating");

            builder.OpenComponent<InputSelect<string>>(4);
            builder.AddAttribute(5, "class", selectClass);
            builder.AddAttribute(6, "id", selectId);
            // The aria-label is filled with the automation id, not with the visible label text.
            builder.AddAttribute(7, "aria-label", automationId);
            builder.AddComponentParameter(8, "Value", value);
            // Wrapping setValue in an EventCallback bound to this makes the page re-render once
            // the async setter completes.
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.AddComponentParameter(10, "ValueExpression", valueExpression);
            builder.AddComponentParameter(11, "ChildContent", options);
            builder.CloseComponent();

            builder.AddMarkupContent(12, EXPAND_ICON_LABEL_MARKUP);

            builder.OpenElement(13, "label");
            // The label's for attribute targets selectId, so clicking the label focuses the
            // select.
            builder.AddAttribute(14, "for", selectId);
            builder.AddContent(15, labelText);
            builder.CloseElement();

            builder.OpenComponent<ValidationMessage<string>>(16);
            builder.AddAttribute(17, "class", validationClass);
            // ValidationMessage reads errors for this expression from the cascaded EditContext of
            // the enclosing EditForm.
            builder.AddComponentParameter(18, "For", valueExpression);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        #endregion

        #region Render Mode

        /// <summary>
        /// Passing false turns prerendering off, so the page renders only once the WebAssembly
        /// runtime is running in the browser. Mode builds a new render mode object on every read.
        /// </summary>
        private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
        }

        #endregion
    }
}
