/*
 * Renders the first step of the upload flow, where the user picks either a new camera folder or
 * one of the folders in ManualUploadImageInfo.AllowedFolders. The choices are radio cards inside
 * one InputRadioGroup bound to ViewModel.SelectedValue. A new choice goes to OnRadioButtonChanged,
 * and on the next render SelectedValue decides both which radio is checked and, through
 * GetCardClass, which card is highlighted. The empty string stands for the new-folder option, and
 * each existing folder is identified by its name. Script tags for the map libraries are written
 * before the layout.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.UploadImages.Steps;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components.Forms;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.UploadImages.Steps;
/// <summary>
/// ViewModel comes from BaseComponent; SelectedValue and ManualUploadImageInfo are the only state
/// the rendering reads.
/// </summary>
public class FolderSelectStep : BaseComponent<FolderSelectStepViewModel>
{
	public const string FOLDER_SELECT_STEP_CONTAINER = "folder-select-step-container";
	public const string NEW_FOLDER_AUTOMATION_ID = "folder-select-new";
	public const string EXISTING_FOLDER_AUTOMATION_ID = "folder-select-existing";

	private const string CssScope = "b-fxpj72h2gw";

	[Inject]
	IStringLocalizer<ImageUpload> Loc { get; set; }

	[Inject]
	private ICookie cookieService { get; set; }

	/// <summary>
	/// Compares the group's current value with the value of one card. If SelectedValue is "", the
	/// new-folder card, which passes "", gets "card-selected card flex-grow-1". If SelectedValue is
	/// null, no card matches, so none is highlighted.
	/// </summary>
	private string GetCardClass(string value)
	{
		return ViewModel.SelectedValue == value ? "card-selected card flex-grow-1" : "card flex-grow-1";
	}

	/// <summary>
	/// Sequence numbers here and in RenderFolderOptions are fixed literals per source position; the
	/// diff depends on them staying stable.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Script tags in rendered markup do not run: the page shell loads scripts/mm.maps.js, which
		// loads the two mapbox files when the details step shows the map.
		builder.AddMarkupContent(0,
			"<script src=\"lib/mapbox-gl-geocoder/mapbox-gl-geocoder.min.js\" " + CssScope + "></script>\n" +
			"<script src='lib/mapbox-gl/mapbox-gl.js' " + CssScope + "></script>\n" +
			"<script src=\"scripts/mm.maps.js\" type=\"text/javascript\" language=\"javascript\" " + CssScope + "></script>\n\n");

		builder.OpenElement(1, "div");
		builder.AddAttribute(2, "class", "col-md-9 col-10 flex-grow-1 d-flex flex-column ");
		builder.AddAttribute(3, "data-testid", AutomationExtensions.GetAutomationId(this, FOLDER_SELECT_STEP_CONTAINER));
		builder.AddAttribute(4, CssScope);

		// Header
		builder.OpenElement(5, "div");
		builder.AddAttribute(6, "class", "col-md-9 pb-3");
		builder.AddAttribute(7, CssScope);
		builder.OpenElement(8, "div");
		builder.AddAttribute(9, "class", "row header");
		builder.AddAttribute(10, CssScope);
		builder.OpenElement(11, "div");
		builder.AddAttribute(12, "class", "row title");
		builder.AddAttribute(13, CssScope);
		builder.AddContent(14, Loc["SelectCameraFolder"].Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\n\n\t");

		// Body
		builder.OpenElement(16, "div");
		builder.AddAttribute(17, "class", "row body scrollable-content");
		builder.AddAttribute(18, CssScope);
		builder.OpenElement(19, "div");
		builder.AddAttribute(20, "class", "col px-4 mt-3");
		builder.AddAttribute(21, "style", "margin-right:10%;");
		builder.AddAttribute(22, CssScope);
		builder.OpenElement(23, "div");
		builder.AddAttribute(24, "class", "col p-0 m-0");
		builder.AddAttribute(25, CssScope);
		// The group carries one name and one value for all the radios rendered inside its
		// ChildContent, so only one option can be checked at a time.
		builder.OpenComponent<InputRadioGroup<string>>(26);
		builder.AddComponentParameter(27, "Name", "folderOption");
		builder.AddComponentParameter(28, "Value", ViewModel.SelectedValue);
		// The handler does not write SelectedValue itself; the view model decides what the value
		// becomes, and the group shows whatever SelectedValue holds on the next render.
		builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
		{
			ViewModel.OnRadioButtonChanged(value);
		}));
		// Identifies the bound property for the edit context, as InputRadioGroup expects alongside
		// Value and ValueChanged.
		builder.AddComponentParameter(30, "ValueExpression", (Expression<Func<string>>)(() => ViewModel.SelectedValue));
		// The radios must be rendered inside the group's child content, because an InputRadio
		// links to its enclosing InputRadioGroup and needs one to bind to.
		builder.AddAttribute(31, "ChildContent", (RenderFragment)RenderFolderOptions);
		builder.CloseComponent();
		// These close, in order, the inner column, the padded column, the body row and the outer
		// container.
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
	}

	/// <summary>
	/// Builds the group's child content: the new-folder option always comes first, and the existing
	/// folders follow only if there are any.
	/// </summary>
	private void RenderFolderOptions(RenderTreeBuilder builder)
	{
		// New folder
		builder.OpenElement(32, "div");
		builder.AddAttribute(33, "class", "row subtitle pb-3");
		builder.AddAttribute(34, CssScope);
		builder.AddContent(35, Loc["NewCameraFolderTitle"].Value);
		builder.CloseElement();
		builder.AddMarkupContent(36, "\n\t\t\t\t\t");
		// Because the label points at the radio with id "new-folder", a click anywhere on the card
		// selects that radio.
		builder.OpenElement(37, "label");
		builder.AddAttribute(38, "class", "form-check-label py-1 px-0");
		builder.AddAttribute(39, "for", "new-folder");
		builder.AddAttribute(40, CssScope);
		builder.OpenElement(41, "div");
		builder.AddAttribute(42, "class", GetCardClass(""));
		builder.AddAttribute(43, CssScope);
		builder.OpenElement(44, "div");
		builder.AddAttribute(45, "class", "row m-0 align-items-center w-100");
		builder.AddAttribute(46, CssScope);
		builder.OpenElement(47, "div");
		builder.AddAttribute(48, "class", "col-auto");
		builder.AddAttribute(49, CssScope);
		builder.OpenElement(50, "div");
		builder.AddAttribute(51, "class", "form-check ps-4 ms-2");
		builder.AddAttribute(52, CssScope);
		builder.OpenComponent<InputRadio<string>>(53);
		// The empty string is the value of the new-folder option; choosing it passes "" to
		// OnRadioButtonChanged.
		builder.AddComponentParameter(54, "Value", "");
		builder.AddComponentParameter(55, "data-testid", AutomationExtensions.GetAutomationId(this, NEW_FOLDER_AUTOMATION_ID));
		builder.AddComponentParameter(56, "class", "form-check-input");
		builder.AddComponentParameter(57, "id", "new-folder");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(58, "\n\t\t\t\t\t\t\t\t");
		builder.OpenElement(59, "div");
		builder.AddAttribute(60, "class", "col p-0");
		builder.AddAttribute(61, CssScope);
		builder.OpenElement(62, "div");
		builder.AddAttribute(63, "class", "folder-name");
		builder.AddAttribute(64, CssScope);
		builder.AddContent(65, Loc["CreateNewCameraFolder"].Value);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();

		// Existing folders
		if (ViewModel.ManualUploadImageInfo?.AllowedFolders?.Any() == true)
		{
			builder.OpenElement(66, "div");
			builder.AddAttribute(67, "class", "row subtitle py-3");
			builder.AddAttribute(68, CssScope);
			builder.AddContent(69, Loc["ExistingCameraFolderTitle"].Value);
			builder.CloseElement();
			// Every folder reuses the same sequence numbers, and no key is set, so the diff
			// matches folders from one render to the next by their position in the list.
			foreach (var folder in ViewModel.ManualUploadImageInfo.AllowedFolders)
			{
				builder.OpenElement(70, "label");
				builder.AddAttribute(71, "class", "form-check-label py-1 px-0");
				// The folder name serves as the label target, the radio id and the radio value.
				// Two folders with the same name would therefore share one value, and selecting
				// either one would highlight both cards.
				builder.AddAttribute(72, "for", folder.Name);
				builder.AddAttribute(73, CssScope);
				builder.OpenElement(74, "div");
				builder.AddAttribute(75, "class", GetCardClass(folder.Name));
				builder.AddAttribute(76, CssScope);
				builder.OpenElement(77, "div");
				builder.AddAttribute(78, "class", "row m-0 align-items-center w-100");
				builder.AddAttribute(79, CssScope);
				builder.OpenElement(80, "div");
				builder.AddAttribute(81, "class", "col-auto");
				builder.AddAttribute(82, CssScope);
				builder.OpenElement(83, "div");
				builder.AddAttribute(84, "class", "form-check ps-4 ms-2");
				builder.AddAttribute(85, CssScope);
				builder.OpenComponent<InputRadio<string>>(86);
				builder.AddComponentParameter(87, "Value", folder.Name);
				// All existing-folder radios get the same test id, so tests have to tell them
				// apart by position or by their name text.
				builder.AddComponentParameter(88, "data-testid", AutomationExtensions.GetAutomationId(this, EXISTING_FOLDER_AUTOMATION_ID));
				builder.AddComponentParameter(89, "class", "form-check-input");
				builder.AddComponentParameter(90, "id", folder.Name);
				builder.CloseComponent();
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(91, "\n\t\t\t\t\t\t\t\t\t\t");
				builder.OpenElement(92, "div");
				builder.AddAttribute(93, "class", "col p-0");
				builder.AddAttribute(94, CssScope);
				builder.OpenElement(95, "div");
				builder.AddAttribute(96, "class", "folder-name");
				builder.AddAttribute(97, CssScope);
				builder.AddContent(98, folder.Name);
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}
		}
	}
}
