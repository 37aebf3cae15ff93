/*
 * Requests HPMP parameters from the subscription API client and maps a successful reply into
 * HpmpParams; an unsuccessful or null reply gives null.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreSubscriptionApi;
using System.Globalization;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Zuora
{
    public class ZuoraService : IZuoraService
    {
        private readonly ICoreSubscriptionApiClient _coreSubscriptionApiClient;

        public ZuoraService(ICoreSubscriptionApiClient coreSubscriptionApiClient)
        {
            _coreSubscriptionApiClient = coreSubscriptionApiClient;
        }

        public async Task<HpmpParams?> GetHpmpParams()
        {
            // The request always sends the locale en-US, while the returned parameters take their
            // locale from the current culture.
            var request = new InitHPMPRequest
            {
                Client = 3,
                Locale = "en-US"
            };

            var respone = await _coreSubscriptionApiClient.InitHpmpAsync(request);
            if (respone?.Success == true)
            {
                // Style is fixed to inline, and the locale uses an underscore: only the fr-CA
                // culture becomes fr_CA, and every other culture, fr-FR included, becomes en_US.
                return new HpmpParams
                {
                    Key = respone.ApiSecurityKey,
                    Signature = respone.Signature,
                    Token = respone.RandomToken,
                    TenantId = respone.TenantId,
                    PageId = respone.PageId,
                    PaymentGateway = respone.PaymentGateway,
                    Style = "inline",
                    SubmitEnabled = respone.SubmitEnabled,
                    Url = respone.Url,
                    Locale = CultureInfo.CurrentCulture.Name == "fr-CA" ? "fr_CA" : "en_US"
                };
            }

            return null;
        }
    }
}
