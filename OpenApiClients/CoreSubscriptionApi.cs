// The product's Core Subscription API client (interface, client and DTOs), written as a plain HTTP client.
#nullable disable
using System.Text.Json.Serialization;

namespace ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

/// <summary>
/// Each preview call pairs with a commit call (PreviewAsync with ActivateAsync,
/// PreviewPlanChangeAsync with ChangePlanAsync), but nothing in this interface makes a caller
/// preview first.
/// </summary>
public interface ICoreSubscriptionApiClient
{
    Task<GetAllDevicePlansResponse> GetAllDevicePlansAsync(string planType);
    Task<GetActiveDevicePlansResponse> GetActiveDevicePlansAsync(string planType);
    Task<CreditCardOnFileResponse> GetCreditCardOnFileAsync();
    Task<PreviewActivationResponse> PreviewAsync(PreviewActivationRequest request);
    Task<OperationResponse> ActivateAsync(ActivationRequest request);
    Task<InitHPMPResponse> InitHpmpAsync(InitHPMPRequest request);
    Task<ActiveModemSubscriptionResponse> ActiveModemSubscriptionAsync(long subscriptionId);
    Task<OperationResponse> UndoPendingCancellationAsync(UndoPendingCancellationRequest request);
    Task<PreviewPlanChangeResponse> PreviewPlanChangeAsync(long subscriptionId, int? newPlanId);
    Task<OperationResponse> ChangePlanAsync(ChangePlanRequest request);
    Task<CancelResponse> CancelAsync(long subscriptionId, CancelRequest request);
    Task<OperationResponse> RemoveCancelledModemAsync(int modemId);
    Task<OperationResponse> AdditionalPurchaseAsync(AdditionalPurchaseRequest request);
    Task<OrderHistoryResponse> GetOrderHistoryAsync(DateTimeOffset? startDate, DateTimeOffset? endDate, int? count);
    Task<byte[]> GetOrderHistoryPDFAsync(string customerId, string invoiceId);
}

/// <summary>
/// Every method except GetCreditCardOnFileAsync calls Post with an anonymous object built from its
/// parameters. Each member name (planType, subscriptionId, newPlanId, modemId, startDate and so on)
/// is therefore the method's parameter name, and renaming a parameter changes the member handed to
/// Post.
/// </summary>
public class CoreSubscriptionApiClient(HttpClient httpClient) : ApiClientBase(httpClient, "subscription"), ICoreSubscriptionApiClient
{
    /// <summary>
    /// This is public because CardService in ServerServices sends to this same path through its own
    /// "server" client, so a change here moves both calls.
    /// </summary>
    public const string CreditCardOnFilePath = "subscription/user/creditcard";

    /// <summary>
    /// These two send the same single planType member. Their code differs only in method name and
    /// response type, and both response types have the same shape.
    /// </summary>
    public Task<GetAllDevicePlansResponse> GetAllDevicePlansAsync(string planType) => Post<GetAllDevicePlansResponse>(new { planType });
    public Task<GetActiveDevicePlansResponse> GetActiveDevicePlansAsync(string planType) => Post<GetActiveDevicePlansResponse>(new { planType });
    /// <summary>
    /// Unlike the others, this call names its path explicitly and passes null to Send where the
    /// others pass a parameter object.
    /// </summary>
    public Task<CreditCardOnFileResponse> GetCreditCardOnFileAsync() => Send<CreditCardOnFileResponse>(CreditCardOnFilePath, null);
    public Task<PreviewActivationResponse> PreviewAsync(PreviewActivationRequest request) => Post<PreviewActivationResponse>(new { request });
    public Task<OperationResponse> ActivateAsync(ActivationRequest request) => Post<OperationResponse>(new { request });
    public Task<InitHPMPResponse> InitHpmpAsync(InitHPMPRequest request) => Post<InitHPMPResponse>(new { request });
    public Task<ActiveModemSubscriptionResponse> ActiveModemSubscriptionAsync(long subscriptionId) => Post<ActiveModemSubscriptionResponse>(new { subscriptionId });
    public Task<OperationResponse> UndoPendingCancellationAsync(UndoPendingCancellationRequest request) => Post<OperationResponse>(new { request });
    /// <summary>
    /// newPlanId may be null here, though ChangePlanRequest.NewPlanId is a plain int, so a
    /// previewed change and its commit cannot always carry the same value.
    /// </summary>
    public Task<PreviewPlanChangeResponse> PreviewPlanChangeAsync(long subscriptionId, int? newPlanId) => Post<PreviewPlanChangeResponse>(new { subscriptionId, newPlanId });
    public Task<OperationResponse> ChangePlanAsync(ChangePlanRequest request) => Post<OperationResponse>(new { request });
    /// <summary>
    /// subscriptionId travels as its own member beside request, because CancelRequest holds only
    /// the reason and the ShouldRemove flag.
    /// </summary>
    public Task<CancelResponse> CancelAsync(long subscriptionId, CancelRequest request) => Post<CancelResponse>(new { subscriptionId, request });
    public Task<OperationResponse> RemoveCancelledModemAsync(int modemId) => Post<OperationResponse>(new { modemId });
    public Task<OperationResponse> AdditionalPurchaseAsync(AdditionalPurchaseRequest request) => Post<OperationResponse>(new { request });
    /// <summary>
    /// All three filters are nullable and go into one object whatever their values; this code sets
    /// no defaults.
    /// </summary>
    public Task<OrderHistoryResponse> GetOrderHistoryAsync(DateTimeOffset? startDate, DateTimeOffset? endDate, int? count) => Post<OrderHistoryResponse>(new { startDate, endDate, count });
    /// <summary>
    /// Post is asked for a byte[] rather than a DTO, and nothing here checks that the bytes form a
    /// PDF.
    /// </summary>
    public Task<byte[]> GetOrderHistoryPDFAsync(string customerId, string invoiceId) => Post<byte[]>(new { customerId, invoiceId });
}

/// <summary>
/// This is the result of five of the interface's commands (activate, undo cancellation, change
/// plan, remove modem, additional purchase) and of CardService's upsert.
/// </summary>
public class OperationResponse { public bool Success { get; set; } public string Message { get; set; } }

public class ProblemDetails
{
    public string Type { get; set; }
    public string Title { get; set; }
    public int? Status { get; set; }
    public string Detail { get; set; }
    public string Instance { get; set; }
    /// <summary>
    /// When System.Text.Json reads a problem body, members other than the five named ones land in
    /// this dictionary with JsonElement values. The initializer keeps the dictionary non-null when
    /// the body has no extra members.
    /// </summary>
    [JsonExtensionData]
    public IDictionary<string, object> AdditionalProperties { get; set; } = new Dictionary<string, object>();
}

// Plans
public class GetAllDevicePlansResponse { public bool Success { get; set; } public ICollection<DevicePlan> DataPlans { get; set; } }
public class GetActiveDevicePlansResponse { public bool Success { get; set; } public ICollection<DevicePlan> DataPlans { get; set; } }

public class DevicePlan
{
    public int Id { get; set; }
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string DisplayDescription { get; set; }
    public string DisplayAccentText { get; set; }
    /// <summary>
    /// Prices here are double while PreviewActivationResponse uses float, so convert before
    /// comparing them, since a float holds fewer digits.
    /// </summary>
    public double Price { get; set; }
    public double AnnualPrice { get; set; }
    public double AnnualMonthlyPrice { get; set; }
    public double ActivationPrice { get; set; }
    public bool IsAnnual { get; set; }
    public int? AnnualPlanId { get; set; }
    public int ImageCount { get; set; }
    public int VideoCount { get; set; }
    public bool IsTieredPlan { get; set; }
    public bool IsUnlimited { get; set; }
    public bool IsActive { get; set; }
    public int Order { get; set; }
}

// Payment and activation
public class CreditCardOnFileResponse
{
    public bool Success { get; set; }
    public string Last4 { get; set; }
    public string NameOnCard { get; set; }
    public DateTimeOffset? Exp { get; set; }
}

/// <summary>
/// This file's client does not use it; ICardService.UpsertPaymentMethodAsync in ServerServices
/// sends it.
/// </summary>
public class CreateOrUpdateUserAccountRequest { public string PaymentMethodId { get; set; } }
public class PreviewActivationRequest { public int PlanId { get; set; } public string CouponCode { get; set; } }

/// <summary>
/// Totals are float, while AmountOff and PercentOff are nullable doubles, and MonthlyImages and
/// DisplayMonthlyImages are strings rather than counts.
/// </summary>
public class PreviewActivationResponse
{
    public string PlanName { get; set; }
    public string DisplayPlanName { get; set; }
    public bool IsAnnual { get; set; }
    public float MonthlyPrice { get; set; }
    public float AnnualPrice { get; set; }
    public float ProratedPrice { get; set; }
    public float SubTotal { get; set; }
    public float Tax { get; set; }
    public float Total { get; set; }
    public double? AmountOff { get; set; }
    public double? PercentOff { get; set; }
    public string Code { get; set; }
    public string MonthlyImages { get; set; }
    public string DisplayMonthlyImages { get; set; }
}

/// <summary>
/// Identifies the device by both Meid and SerialNumber, with the same PlanId and CouponCode that
/// PreviewActivationRequest carries.
/// </summary>
public class ActivationRequest
{
    public string Meid { get; set; }
    public string SerialNumber { get; set; }
    public int PlanId { get; set; }
    public string CouponCode { get; set; }
}

public class InitHPMPRequest { public int Client { get; set; } public string Locale { get; set; } }

/// <summary>
/// SubmitEnabled is the only nullable member; every other field is a string or the Success flag.
/// </summary>
public class InitHPMPResponse
{
    public bool Success { get; set; }
    public string ApiSecurityKey { get; set; }
    public string Signature { get; set; }
    public string RandomToken { get; set; }
    public string TenantId { get; set; }
    public string PageId { get; set; }
    public string PaymentGateway { get; set; }
    public bool? SubmitEnabled { get; set; }
    public string Url { get; set; }
}

// Subscriptions
public class ActiveModemSubscriptionResponse { public ActiveModemSubscription ActiveModemSubscription { get; set; } }

/// <summary>
/// CycleStartDate, CycleEndDate and DowngradeEffectiveDate are strings while EndOnDate is
/// DateTimeOffset?, so the first three reach callers unparsed and must be parsed before comparing.
/// </summary>
public class ActiveModemSubscription
{
    public long ActiveModemSubscriptionId { get; set; }
    public int PelsavanPlanId { get; set; }
    public PelsavanPlanInfo PelsavanPlan { get; set; }
    public string PlanName { get; set; }
    public string PlanType { get; set; }
    public string CycleStartDate { get; set; }
    public string CycleEndDate { get; set; }
    public string DowngradePlanName { get; set; }
    public string DowngradeEffectiveDate { get; set; }
    public bool CanUndoCancellation { get; set; }
    public bool CanUploadVideo { get; set; }
    /// <summary>
    /// Usage and allowance are separate counts for images and for videos; no member holds what is
    /// left.
    /// </summary>
    public int TotalImagesUsed { get; set; }
    public int TotalImagesAvailable { get; set; }
    public int TotalVideoUsed { get; set; }
    public int TotalVideosAvailable { get; set; }
    public DateTimeOffset? EndOnDate { get; set; }
}

public class PelsavanPlanInfo { public string Type { get; set; } public bool IsUnlimited { get; set; } }
public class UndoPendingCancellationRequest { public long ActiveModemSubscriptionId { get; set; } }
public class PreviewPlanChangeResponse { public string ConfirmationMessage { get; set; } }
public class ChangePlanRequest { public long SubscriptionId { get; set; } public int NewPlanId { get; set; } }
public class CancelRequest { public string CancellationReason { get; set; } public bool ShouldRemove { get; set; } }
public class CancelResponse { public bool Success { get; set; } public CancelPopUp PopUp { get; set; } }
public class CancelPopUp { public string AlertTitle { get; set; } public string AlertBody { get; set; } }
/// <summary>
/// Names the plan, the device by Meid and the subscription, all in one request.
/// </summary>
public class AdditionalPurchaseRequest { public int PlanId { get; set; } public string Meid { get; set; } public long SubscriptionId { get; set; } }

// Order history
public class OrderHistoryResponse { public bool Success { get; set; } public ICollection<OrderHistoryItem> OrderHistoryItems { get; set; } }
/// <summary>
/// Total is a double and CreatedOn may be null, so sorting by date needs a rule for missing values.
/// </summary>
public class OrderHistoryItem { public double Total { get; set; } public string CcProcessorInvoiceId { get; set; } public DateTimeOffset? CreatedOn { get; set; } }
