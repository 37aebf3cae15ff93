/*
 * Renders the folder details step: a heading, a folder-name text box, localized location texts,
 * and a map area with a crosshair. Every value shown is read from ViewModel, and user actions go
 * back to it through callbacks: each keystroke goes to OnInputChanged, the committed text goes to
 * FolderName, and a click on the map placeholder goes to ToggleMapVisibility. When an existing
 * folder is selected, the name box is locked and the location texts switch to their "Existing"
 * variants. ShowMap changes only CSS classes and whether the placeholder appears, so the map and
 * crosshair elements are rendered every time.
 */
using System;
using System.Linq.Expressions;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps;
/// <summary>
/// ViewModel is not declared here, so it comes from BaseComponent; each callback below changes it,
/// and the next render reads it again.
/// </summary>
public class FolderDetailsStep : BaseComponent<FolderDetailsStepViewModel>
{
	/// <summary>
	/// Keys passed with this component to AutomationExtensions.GetAutomationId to build the
	/// data-testid values of the matching elements.
	/// </summary>
	public const string FOLDER_DETAILS_STEP_CONTAINER = "folder-details-step-container";
	public const string FOLDER_DETAILS_STEP_TITLE = "folder-details-step-title";
	public const string FOLDER_DETAILS_STEP_LOCATION_TITLE = "folder-details-step-location-title";
	public const string FOLDER_DETAILS_STEP_LOCATION_DESCRIPTION = "folder-details-step-location-description";
	public const string FOLDER_NAME_INPUT_CONTAINER = "folder-details-step-name-input";
	public const string FOLDER_LOCATION_INPUT_CONTAINER = "folder-details-step-location-input";
	public const string FOLDER_DETAILS_STEP_MAP_PLACEHOLDER = "folder-details-step-map-placeholder";
	public const string FOLDER_DETAILS_STEP_MAP_COMPONENT = "folder-details-step-map-component";

	/// <summary>
	/// Added as a valueless attribute to every element this component emits, so that style rules
	/// keyed to this attribute match only these elements.
	/// </summary>
	private const string CssScope = "b-upj7rfri21";

	[Inject]
	private IJSRuntime JS { get; set; }

	[Inject]
	private IStringLocalizer<ImageUpload> Loc { get; set; }

	/// <summary>
	/// The integer first argument of each builder call is a sequence number that the diff uses to
	/// match frames between renders, so each one must stay a fixed literal tied to its position in
	/// the code.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "col-md-9 col-10 flex-grow-1 d-flex flex-column");
		builder.AddAttribute(2, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_DETAILS_STEP_CONTAINER));
		// The attribute name alone is written, with no value, which is the form the scope
		// attribute takes.
		builder.AddAttribute(3, CssScope);

		// Header
		builder.OpenElement(4, "div");
		builder.AddAttribute(5, "class", "col-md-9");
		builder.AddAttribute(6, CssScope);
		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "row header");
		builder.AddAttribute(9, CssScope);
		builder.OpenElement(10, "div");
		builder.AddAttribute(11, "class", "row title");
		builder.AddAttribute(12, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_DETAILS_STEP_TITLE));
		builder.AddAttribute(13, CssScope);
		builder.AddContent(14, ViewModel.Title);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\n\n\t");

		// Body
		builder.OpenElement(16, "div");
		builder.AddAttribute(17, "class", "row bodyy scrollable-content");
		builder.AddAttribute(18, CssScope);
		builder.OpenElement(19, "div");
		builder.AddAttribute(20, "class", "col mt-3");
		builder.AddAttribute(21, "style", "margin-right:10%;");
		builder.AddAttribute(22, CssScope);

		// Folder name input
		builder.OpenElement(23, "div");
		builder.AddAttribute(24, "class", "row form-floating mb-3");
		builder.AddAttribute(25, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_NAME_INPUT_CONTAINER));
		builder.AddAttribute(26, CssScope);
		builder.OpenComponent<InputText>(27);
		builder.AddComponentParameter(28, "class", ViewModel.InputClass);
		builder.AddComponentParameter(29, "id", "cameraFolderName");
		builder.AddComponentParameter(30, "placeholder", "");
		// The input is disabled whenever ViewModel.HasSelectedFolderName is true.
		builder.AddComponentParameter(31, "disabled", ViewModel.HasSelectedFolderName);
		// Fires on every keystroke, before ValueChanged, which only fires when the value is
		// committed. A null event value is passed on as null rather than as an empty string.
		builder.AddComponentParameter(32, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs e) =>
		{
			ViewModel.OnInputChanged(e.Value?.ToString());
		}));
		// Limits typing in the browser to 64 characters; nothing in this component checks the
		// length of FolderName itself.
		builder.AddComponentParameter(33, "maxlength", "64");
		builder.AddComponentParameter(34, "Value", ViewModel.FolderName);
		// Together with Value this makes a two-way binding: InputText raises ValueChanged with the
		// committed text, and the handler stores it in ViewModel.FolderName.
		builder.AddComponentParameter(35, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
		{
			ViewModel.FolderName = value;
		}));
		// Tells InputText which model property it edits, which it uses to identify the field in
		// its edit context for validation.
		builder.AddComponentParameter(36, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.FolderName));
		builder.CloseComponent();
		builder.AddMarkupContent(37, "\n\t\t\t");
		builder.OpenElement(38, "label");
		builder.AddAttribute(39, "for", "cameraFolderName");
		builder.AddAttribute(40, CssScope);
		builder.AddContent(41, Loc["CameraFolderName"].Value);
		builder.CloseElement();
		// Both null and "" hide the message. When a message is shown, position-absolute takes it
		// out of the normal flow, so it does not push the location section down.
		if (!string.IsNullOrEmpty(ViewModel.ValidationMessage))
		{
			builder.OpenElement(42, "div");
			builder.AddAttribute(43, "class", "validation-message position-absolute mt-2");
			builder.AddAttribute(44, CssScope);
			builder.AddContent(45, ViewModel.ValidationMessage);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(46, "\n\t\t\t");

		// Location
		builder.OpenElement(47, "div");
		builder.AddAttribute(48, "class", "col p-0 m-0");
		builder.AddAttribute(49, CssScope);
		builder.OpenElement(50, "div");
		builder.AddAttribute(51, "class", "row subtitle");
		builder.AddAttribute(52, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_DETAILS_STEP_LOCATION_TITLE));
		builder.AddAttribute(53, CssScope);
		// If SelectedFolderName is null or "", the text comes from the SetImageLocation key; any
		// other name, for example "Camera 1", picks SetImageLocationExisting. The description
		// below switches keys on the same test.
		builder.AddContent(54, (string.IsNullOrEmpty(ViewModel.SelectedFolderName) ? Loc["SetImageLocation"] : Loc["SetImageLocationExisting"]).Value);
		builder.CloseElement();
		builder.AddMarkupContent(55, "\n\t\t\t\t");
		builder.OpenElement(56, "div");
		builder.AddAttribute(57, "class", "row content");
		builder.AddAttribute(58, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_DETAILS_STEP_LOCATION_DESCRIPTION));
		builder.AddAttribute(59, CssScope);
		builder.OpenElement(60, "p");
		builder.AddAttribute(61, "class", "px-0");
		builder.AddAttribute(62, CssScope);
		builder.AddContent(63, (string.IsNullOrEmpty(ViewModel.SelectedFolderName) ? Loc["LocationDescription"] : Loc["LocationDescriptionExisting"]).Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(64, "\n\t\t\t\t");
		// This is a single constant markup string with an empty div. Nothing in this component
		// fills it, and its id "geocoder" is how it can be found from outside.
		builder.AddMarkupContent(65, "<div class=\"row form-floating\" " + CssScope + "><div class=\"m-0 p-0\" id=\"geocoder\" " + CssScope + "></div></div>\n\t\t\t\t");

		// Map
		builder.OpenElement(66, "div");
		builder.AddAttribute(67, "class", "row mt-4");
		builder.AddAttribute(68, "id", "map-box-section");
		builder.AddAttribute(69, CssScope);
		// While the map is hidden, this empty placeholder is shown in its place, and a click on it
		// calls ToggleMapVisibility.
		if (!ViewModel.ShowMap)
		{
			builder.OpenElement(70, "div");
			builder.AddAttribute(71, "class", "map-placeholder");
			builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.ToggleMapVisibility()));
			builder.AddAttribute(73, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_DETAILS_STEP_MAP_PLACEHOLDER));
			builder.AddAttribute(74, CssScope);
			builder.CloseElement();
		}
		// Unlike the placeholder, the map div and the crosshair are rendered on every pass. Only
		// the hidden-map class changes, so the element with id "map" stays in the page whether the
		// map is shown or not.
		builder.OpenElement(75, "div");
		builder.AddAttribute(76, "id", "map");
		builder.AddAttribute(77, "class", ViewModel.ShowMap ? "" : "hidden-map");
		builder.AddAttribute(78, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_DETAILS_STEP_MAP_COMPONENT));
		builder.AddAttribute(79, CssScope);
		builder.CloseElement();
		builder.AddMarkupContent(80, "\n\t\t\t\t\t");
		builder.OpenElement(81, "img");
		builder.AddAttribute(82, "id", "crosshair");
		builder.AddAttribute(83, "class", ViewModel.ShowMap ? "" : "hidden-map");
		builder.AddAttribute(84, "src", "images/crosshair.svg");
		builder.AddAttribute(85, "alt", "crosshair");
		builder.AddAttribute(86, CssScope);
		builder.CloseElement();
		builder.CloseElement();

		// These close, in order, the location column, the inner column, the body row and the outer
		// container. Their count has to match the elements still open at this point.
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}
}
