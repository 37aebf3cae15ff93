/*
 * Loads the signed-in user's account details and order history, turns each history item into a
 * display row, and lets the page download an invoice PDF for a row. The user id is fetched first;
 * the account-details and order-history requests then run together, and rows are built only when
 * both succeed. A download fetches the PDF bytes, wraps them in a stream and hands the stream to a
 * JavaScript function, with a progress indicator around the whole step. Back navigation always
 * goes to the subscriptions page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;

using OrderHistory = ELLEDEX.Blazor.Consumer.Site.Client.Models.OrderHistory;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.ManageAccount;

public class OrderHistoryViewModel : AuthenticatedBaseViewModel
{
    private readonly INotificationService _notificationService;
    private readonly ICoreSubscriptionApiClient _subscriptionManagementApiClient;
    private readonly ICoreConsumerApiClient _consumerApiClient;
    private readonly IConfiguration _configuration;
    private readonly IJSRuntime _js;
    private readonly IStringLocalizer<App> _localizer;
    string consumerApiBaseUrl;
    public List<OrderHistory> OrderHistories { get; set; } = new();
    public OrderHistoryViewModel(
        IProgressService progressService,
        INotificationService notificationService,
        ICoreSubscriptionApiClient subscriptionApiClient,
        ICoreConsumerApiClient consumerApiClient,
        IConfiguration config,
        IJSRuntime jS,
        INavigationManager navigationManager,
        IStringLocalizer<App> localizer,
        IBrowserHelper browserHelper
    ) : base(progressService, navigationManager, browserHelper)
    {
        _notificationService = notificationService;
        _subscriptionManagementApiClient = subscriptionApiClient;
        _consumerApiClient = consumerApiClient;
        _configuration = config;
        _js = jS;
        _localizer = localizer;
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        // The user id is awaited first because the account-details request needs it, but that
        // request is not awaited here, so it runs at the same time as the order-history request.
        var userDetails = _consumerApiClient.AccountDetailsAsync(default, (await _consumerApiClient.GetCurrentUserIdAsync()).ToString());
        var orderHistories = _subscriptionManagementApiClient.GetOrderHistoryAsync(default, default, default);
        // If either request fails, WhenAll rethrows and no row is built.
        await Task.WhenAll(userDetails, orderHistories);

        // Rows are built only when history reports success and account details came back;
        // otherwise the generic error is shown and OrderHistories is left as it was.
        if (orderHistories.Result.Success && userDetails.Result != null)
        {
            // Rows are appended in the order the server returns them.
            foreach (var item in orderHistories.Result.OrderHistoryItems)
            {
                // "N2" gives two decimals with group separators in the current culture, e.g.
                // 1234.5 becomes "1,234.50" under en-US. Every row gets the same customer id from
                // the account details.
                OrderHistory model = new()
                {
                    OrderAmount = item.Total.ToString("N2"),
                    CustomerId = userDetails.Result.ZuoraCustomerId,
                    InvoiceId = item.CcProcessorInvoiceId
                };

                if (item.CreatedOn != null)
                {
                    // The time is converted to UTC before the date is taken, so an order at 22:00
                    // at offset -05:00 (03:00 UTC) gets the following day's date.
                    model.OrderDate = DateOnly.FromDateTime(item.CreatedOn.Value.UtcDateTime);
                }
                else
                {
                    // A missing creation time leaves OrderDate null, which makes
                    // DownloadOrderHistoryFromStream return without downloading.
                    model.OrderDate = null;
                }

                OrderHistories.Add(model);
            }
        }

        else
        {
            _notificationService.ShowError(_localizer["GenericErrorMessage"]);
        }
    }

    public override bool HandleCustomBack()
    {
        _navigationManager.NavigateTo("/manage-subscriptions", false, true);
        return true;
    }

    /// <summary>
    /// Wraps the downloaded PDF bytes in a MemoryStream so they can be streamed to the browser.
    /// </summary>
    private async Task<Stream> GetOrderHistoryPDFFileStream(string customerId, string invoiceId)
    {
        var pdfbytes = await _subscriptionManagementApiClient.GetOrderHistoryPDFAsync(customerId, invoiceId);
        return new MemoryStream(pdfbytes);
    }
    public async Task DownloadOrderHistoryFromStream(string customerId, string invoiceId, DateOnly? orderDate)
    {
        try
        {
            // The indicator is shown before the null check, so the finally block still hides it on
            // the early return.
            ShowProgressIndicator("Loading...");
            if (orderDate == null)
            {
                return;
            }
            var fileStream = await GetOrderHistoryPDFFileStream(customerId, invoiceId);
            // The date part uses DateOnly's default string form, so it follows the current
            // culture's short date format.
            var fileName = $"PelsavanMobile_Invoice_{orderDate}.pdf";

            // Without leaveOpen, disposing the reference at the end of the method also disposes
            // the stream, after the JavaScript call has completed.
            using var streamRef = new DotNetStreamReference(stream: fileStream);
            try
            {
                // "getFileFromStream" must exist as a JavaScript function on the page; it receives
                // the file name and the stream reference.
                await _js.InvokeVoidAsync("getFileFromStream",
                    fileName,
                    streamRef);
            }
            catch (Exception)
            {
                throw;
            }
        }
        catch (Exception)
        {
            throw;
        }
        finally
        {
            // Runs on success, on the early return and on any exception, so the indicator never
            // stays visible.
            HideProgressIndicator();
        }
    }
}
