// The product's server services client (user account and card on file), written as a plain HTTP client.
#nullable disable
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;

namespace ELLEDEX.Blazor.Consumer.Site.OpenApiClients.ServerServices;

public interface IUserService
{
    Task<UserDetailsResponse> GetAccountDetailsAsync();
}

public interface ICardService
{
    Task<CreditCardOnFileResponse> GetCreditCardOnFileAsync();
    Task<OperationResponse> UpsertPaymentMethodAsync(CreateOrUpdateUserAccountRequest request);
}

// Both services are registered by the client itself, so they take the named client configured by
// AddOpenApiDependencies (base address and request handler) from the factory.
public class UserService(IHttpClientFactory factory)
    : ApiClientBase(factory.CreateClient(OpenApiServiceCollectionExtensions.ServerServicesClientName), "server"), IUserService
{
    public Task<UserDetailsResponse> GetAccountDetailsAsync() => Post<UserDetailsResponse>();
}

public class CardService(IHttpClientFactory factory)
    : ApiClientBase(factory.CreateClient(OpenApiServiceCollectionExtensions.ServerServicesClientName), "server"), ICardService
{
    public Task<CreditCardOnFileResponse> GetCreditCardOnFileAsync() => Send<CreditCardOnFileResponse>(CoreSubscriptionApiClient.CreditCardOnFilePath, null);
    public Task<OperationResponse> UpsertPaymentMethodAsync(CreateOrUpdateUserAccountRequest request) => Post<OperationResponse>(new { request });
}
