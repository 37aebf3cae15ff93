/*
 * Shows the billing history page: the titles, then a list with one row per entry in the view
 * model's OrderHistories. Each row shows a date, an amount and a download image. Clicking an image
 * passes that row's customer id, invoice id and order date to the view model's download method.
 * The list is built on every render from whatever the collection holds, with no busy check, and an
 * empty collection leaves the list group with no rows.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Components.Layout;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Pages.ManageAccount
{
	/// <summary>
	/// Mounted at a fixed path with no route parameters; the nested attribute at the bottom selects
	/// WebAssembly rendering without prerendering.
	/// </summary>
	[Route("/manage-subscriptions/billing-history")]
	[WebAssemblyWithoutPrerendering]
	public class OrderHistory : AuthenticatedComponent<OrderHistoryViewModel>
	{
		[Inject]
		private IStringLocalizer<App> Loc { get; set; }

		/// <summary>
		/// The same constant is passed for every order row, so each of these data-testid values is
		/// repeated once per order.
		/// </summary>
		public const string DATE_TITLE_AUTOMATION_ID = "date-title-label-title";

		public const string DATE_CONTENT_AUTOMATION_ID = "date-content-label-content";

		public const string AMOUNT_TITLE_AUTOMATION_ID = "order-amount-label-title";

		public const string AMOUNT_CONTENT_AUTOMATION_ID = "order-amount-label-content";

		public const string DOWNLOAD_ORDER_HISTORY_AUTOMATION_ID = "download-order-history-button";

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			// Script tags in rendered markup do not run: the page shell loads this script, the
			// browser-side helper that saves a streamed file, which the invoice download needs.
			builder.AddMarkupContent(0, "<script src=\"scripts/getFileFromStream.js\" type=\"text/javascript\" language=\"javascript\"></script>\n\n");

			// PageTitle sets the document title and SectionContent fills the layout outlet named
			// "page-title"; both show the localized billing history text.
			builder.OpenComponent<PageTitle>(1);
			builder.AddAttribute(2, "ChildContent", (RenderFragment)(title => title.AddContent(3, Loc["BillingHistory"].Value)));
			builder.CloseComponent();

			builder.OpenComponent<SectionContent>(5);
			builder.AddComponentParameter(6, "SectionName", "page-title");
			builder.AddAttribute(7, "ChildContent", (RenderFragment)(section => section.AddContent(8, Loc["BillingHistory"].Value)));
			builder.CloseComponent();

			// The order list is handed to PageError as its ChildContent through the BuildOrderList
			// method group, while the script and titles sit outside it.
			builder.OpenComponent<PageError>(10);
			builder.AddAttribute(11, "ChildContent", (RenderFragment)BuildOrderList);
			builder.CloseComponent();
		}

		private void BuildOrderList(RenderTreeBuilder builder)
		{
			// Four wrappers open here (container, centred row, half-width column, list group), and
			// the four closes after the loop end them.
			builder.OpenElement(12, "div");
			builder.AddAttribute(13, "class", "container p-0 m-0 mx-auto");
			builder.OpenElement(15, "div");
			builder.AddAttribute(16, "class", "row justify-content-center");
			builder.OpenElement(18, "div");
			builder.AddAttribute(19, "class", "col-md-6 p-0 m-0");
			builder.OpenElement(21, "div");
			builder.AddAttribute(22, "class", "list-group");

			// Each iteration reuses sequence numbers 24 to 77, and no key is set, so Blazor
			// matches rows between renders by their position in the list.
			foreach (var order in ViewModel.OrderHistories)
			{
				builder.OpenElement(24, "div");
				builder.AddAttribute(25, "class", "list-group-item full-separator d-flex align-items-center");
				builder.OpenElement(27, "div");
				builder.AddAttribute(28, "class", "container w-100 px-0 pt-8");
				builder.OpenElement(30, "div");
				builder.AddAttribute(31, "class", "row mx-0");

				builder.OpenElement(33, "div");
				builder.AddAttribute(34, "class", "col-6 px-0");

				builder.OpenElement(36, "div");
				builder.AddAttribute(37, "class", "d-flex");
				builder.OpenElement(39, "label");
				builder.AddAttribute(40, "class", "me-2");
				builder.AddAttribute(41, "style", "color: var(--pri-30);");
				builder.AddAttribute(42, "data-testid", this.GetAutomationId(DATE_TITLE_AUTOMATION_ID));
				builder.AddContent(44, Loc["Date"].Value);
				// The colon is a separate literal after the localized label, so the label renders
				// as "Date: ".
				builder.AddContent(45, ": ");
				builder.CloseElement();
				builder.OpenElement(47, "label");
				builder.AddAttribute(48, "data-testid", this.GetAutomationId(DATE_CONTENT_AUTOMATION_ID));
				builder.AddContent(50, order.OrderDate);
				builder.CloseElement();
				builder.CloseElement();

				builder.OpenElement(52, "div");
				builder.AddAttribute(53, "class", "d-flex");
				builder.OpenElement(55, "label");
				builder.AddAttribute(56, "class", "me-2");
				builder.AddAttribute(57, "style", "color: var(--pri-30);");
				builder.AddAttribute(58, "data-testid", this.GetAutomationId(AMOUNT_TITLE_AUTOMATION_ID));
				builder.AddContent(60, Loc["Amount"].Value);
				builder.AddContent(61, ": ");
				builder.CloseElement();
				builder.OpenElement(63, "label");
				builder.AddAttribute(64, "data-testid", this.GetAutomationId(AMOUNT_CONTENT_AUTOMATION_ID));
				// The dollar sign is its own frame ahead of the amount, so an amount whose text is
				// 19.99 shows as $19.99.
				builder.AddContent(66, "$");
				builder.AddContent(67, order.OrderAmount);
				builder.CloseElement();
				builder.CloseElement();

				builder.CloseElement();

				builder.OpenElement(69, "div");
				builder.AddAttribute(70, "class", "col-4 ms-auto align-self-center px-0");
				builder.OpenElement(72, "img");
				builder.AddAttribute(73, "class", "float-end");
				builder.AddAttribute(74, "src", "images/order_history/download_pdf.png");
				builder.AddAttribute(75, "width", "100px");
				// A foreach variable is fresh on each iteration, so each lambda captures its own
				// order, and a click sends that row's ids and date rather than those of the last
				// row.
				builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
					() => ViewModel.DownloadOrderHistoryFromStream(order.CustomerId, order.InvoiceId, order.OrderDate)));
				builder.AddAttribute(77, "data-testid", this.GetAutomationId(DOWNLOAD_ORDER_HISTORY_AUTOMATION_ID));
				builder.CloseElement();
				builder.CloseElement();

				// These calls close the row, the container and the list-group item for this order.
				builder.CloseElement();
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		/// <summary>
		/// Nested attribute behind [WebAssemblyWithoutPrerendering]: the false argument disables
		/// prerendering, so the page is rendered only in the browser.
		/// </summary>
		private sealed class WebAssemblyWithoutPrerenderingAttribute : RenderModeAttribute
		{
			public override IComponentRenderMode Mode => new InteractiveWebAssemblyRenderMode(false);
		}
	}
}
