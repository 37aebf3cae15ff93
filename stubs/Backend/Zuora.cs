// Stands for Zuora's hosted payment page (HPM): the Z script library, the card form page it frames and the form's submit.
// A card is declined unless Billing.Paid is set; an accepted card becomes a payment method the subscription API reads.
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;

namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

/// <summary>
/// Stands in for the hosted payment page round trip, kept in memory. HostedPageParams issues a
/// random token and signature valid for thirty minutes. The served script's Z.render frames
/// /zuora/page with them, and both that page and /zuora/submit check the page id, token, signature
/// and expiry through Valid. The framed page posts its form to the submit endpoint and passes the
/// JSON answer and its own height to the parent with postMessage. The script acts only on messages
/// from that frame at that origin. Only an accepted card removes the token, so a declined or
/// invalid submit can be retried on the same page. Accepted cards go into PaymentMethods under a
/// new GUID refId.
/// </summary>
public static class Zuora
{
    /// <summary>A card the page accepted, by its refId (what the client passes to UpsertPaymentMethodAsync).</summary>
    public sealed record PaymentMethod(string Id, string CardType, string Last4, int ExpirationMonth, int ExpirationYear,
        string HolderName, string Address1, string Address2, string City, string State, string PostalCode, string Country,
        DateTimeOffset CreatedUtc);

    /// <summary>What InitHpmp answers: the values the client hands to Z.render.</summary>
    public sealed record HostedPage(string PageId, string Key, string Signature, string Token, string TenantId, string Url,
        string PaymentGateway, string Style, bool SubmitEnabled, string Locale);

    public static readonly ConcurrentDictionary<string, PaymentMethod> PaymentMethods = new();

    const string PageId = "8a00000000000000000000000000hpm1", TenantId = "10000", Gateway = "TestGateway";
    /// <summary>
    /// The key is random bytes fixed for the process, and nothing here encrypts with it. Zuora's
    /// page key is a public key used to encrypt card fields.
    /// </summary>
    static readonly string Key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
    // issued token -> its signature and expiry; a token is spent by an accepted card
    static readonly ConcurrentDictionary<string, (string Signature, DateTimeOffset Expires)> Issued = new();

    /// <summary>New page parameters for an app at <paramref name="baseUrl"/> (ending in '/'), with a fresh token and signature.</summary>
    public static HostedPage HostedPageParams(string baseUrl)
    {
        var token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
        var signature = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
        Issued[token] = (signature, DateTimeOffset.UtcNow.AddMinutes(30));
        return new HostedPage(PageId, Key, signature, token, TenantId, $"{baseUrl}zuora/page", Gateway, "inline", true, "en_US");
    }

    static bool Valid(string? id, string? token, string? signature) =>
        id == PageId && token is not null && Issued.TryGetValue(token, out var t) && t.Signature == signature && t.Expires > DateTimeOffset.UtcNow;

    public static void Map(WebApplication app)
    {
        app.MapGet("/zuora/hosted.js", () => Results.Text(Script, "text/javascript"));

        app.MapGet("/zuora/page", (HttpRequest r) =>
        {
            var q = r.Query;
            if (!Valid(q["id"], q["token"], q["signature"]))
                return Results.Content("<!DOCTYPE html><p>This payment page has expired. Reload to try again.</p>", "text/html", statusCode: 403);
            string V(string name) => WebUtility.HtmlEncode(q[name].ToString());
            var submit = q["submitEnabled"] == "true" ? "<button type=\"submit\">Submit</button>" : "";
            var year = DateTime.UtcNow.Year;
            var months = string.Concat(Enumerable.Range(1, 12).Select(m => $"<option>{m:00}</option>"));
            var years = string.Concat(Enumerable.Range(year, 15).Select(y => $"<option>{y}</option>"));
            var countries = string.Concat(new[] { "", "USA", "CAN" }.Select(c => $"<option{(q["creditCardCountry"] == c ? " selected" : "")}>{c}</option>"));
            return Results.Content($$"""
                <!DOCTYPE html><html><head><meta charset="utf-8"><title>Payment</title>
                <style>body{font-family:sans-serif;margin:8px}label{display:block;margin:6px 0}input,select{width:100%;padding:4px;box-sizing:border-box}.row{display:flex;gap:8px}.row label{flex:1}#error{color:#b00020}</style></head>
                <body><form id="f">
                <input type="hidden" name="id" value="{{V("id")}}"><input type="hidden" name="token" value="{{V("token")}}"><input type="hidden" name="signature" value="{{V("signature")}}">
                <label>Name on card <input name="creditCardHolderName" autocomplete="cc-name" value="{{V("creditCardHolderName")}}"></label>
                <label>Card number <input name="creditCardNumber" inputmode="numeric" autocomplete="cc-number"></label>
                <div class="row"><label>Month <select name="creditCardExpirationMonth">{{months}}</select></label>
                <label>Year <select name="creditCardExpirationYear">{{years}}</select></label>
                <label>CVV <input name="cardSecurityCode" inputmode="numeric" autocomplete="cc-csc"></label></div>
                <label>Address <input name="creditCardAddress1" value="{{V("creditCardAddress1")}}"></label>
                <label>Address 2 <input name="creditCardAddress2" value="{{V("creditCardAddress2")}}"></label>
                <div class="row"><label>City <input name="creditCardCity" value="{{V("creditCardCity")}}"></label>
                <label>State/Province <input name="creditCardState" value="{{V("creditCardState")}}"></label></div>
                <div class="row"><label>Postal code <input name="creditCardPostalCode" value="{{V("creditCardPostalCode")}}"></label>
                <label>Country <select name="creditCardCountry">{{countries}}</select></label></div>
                <p id="error"></p>{{submit}}
                </form><script>
                var form = document.getElementById('f'), target = {{System.Text.Json.JsonSerializer.Serialize(q["parentOrigin"].ToString() is { Length: > 0 } o ? o : "*")}};
                function tell(msg) { parent.postMessage(msg, target); }
                async function send() {
                  var res = await fetch('submit', { method: 'POST', body: new URLSearchParams(new FormData(form)) });
                  var answer = await res.json();
                  document.getElementById('error').textContent = answer.success ? '' : answer.errorMessage;
                  tell({ type: 'zuora-hpm-result', response: answer });
                }
                form.addEventListener('submit', function (e) { e.preventDefault(); send(); });
                // The form's height whenever it is laid out anew: a frame shown late, a narrower window, an error line.
                new ResizeObserver(function () { tell({ type: 'zuora-hpm-height', height: document.body.offsetHeight }); }).observe(document.body);
                </script></body></html>
                """, "text/html");
        });

        app.MapPost("/zuora/submit", async (HttpRequest r) =>
        {
            var f = await r.ReadFormAsync();
            string F(string name) => f[name].ToString().Trim();
            if (!Valid(F("id"), F("token"), F("signature")))
                return Fail("Invalid_Security", "The payment page has expired. Reload it and try again.");
            var number = new string(F("creditCardNumber").Where(c => c is not (' ' or '-')).ToArray());
            if (F("creditCardHolderName").Length == 0) return Fail("HPM_Validation", "Enter the name on the card.");
            if (number.Length is < 12 or > 19 || !number.All(char.IsAsciiDigit) || !Luhn(number))
                return Fail("HPM_Validation", "The card number is not valid.");
            var type = CardType(number);
            if (type is null) return Fail("HPM_Validation", "This card type is not accepted.");
            if (!int.TryParse(F("creditCardExpirationMonth"), out var month) || month is < 1 or > 12
                || !int.TryParse(F("creditCardExpirationYear"), out var year) || year is < 2000 or > 2100
                || new DateTime(year, month, 1).AddMonths(1) <= DateTime.UtcNow)
                return Fail("HPM_Validation", "The card has expired.");
            var cvv = F("cardSecurityCode");
            if (cvv.Length is < 3 or > 4 || !cvv.All(char.IsAsciiDigit)) return Fail("HPM_Validation", "The security code is not valid.");
            if (!Billing.Paid) return Fail("GatewayTransactionError", "Transaction declined: the card was declined by the payment gateway.");

            if (!Issued.TryRemove(F("token"), out _)) return Fail("Invalid_Security", "The payment page has expired. Reload it and try again.");
            var pm = new PaymentMethod(Guid.NewGuid().ToString("N"), type, number[^4..], month, year, F("creditCardHolderName"),
                F("creditCardAddress1"), F("creditCardAddress2"), F("creditCardCity"), F("creditCardState"), F("creditCardPostalCode"),
                F("creditCardCountry"), DateTimeOffset.UtcNow);
            PaymentMethods[pm.Id] = pm;
            return Results.Json(new { success = true, refId = pm.Id });
        }).DisableAntiforgery();
    }

    static IResult Fail(string code, string message) => Results.Json(new { success = false, errorCode = code, errorMessage = message });

    static bool Luhn(string digits)
    {
        var sum = 0;
        for (int i = digits.Length - 1, n = 0; i >= 0; i--, n++)
        {
            var d = digits[i] - '0';
            if (n % 2 == 1 && (d *= 2) > 9) d -= 9;
            sum += d;
        }
        return sum % 10 == 0;
    }

    static string? CardType(string n)
    {
        int P(int len) => int.Parse(n[..len]);
        if (n[0] == '4') return "Visa";
        if (P(2) is >= 51 and <= 55 || P(4) is >= 2221 and <= 2720) return "MasterCard";
        if (P(2) is 34 or 37) return "AmericanExpress";
        if (n.StartsWith("6011") || P(2) == 65 || P(3) is >= 644 and <= 649) return "Discover";
        if (P(4) is >= 3528 and <= 3589) return "JCB";
        if (P(2) is 36 or 38 || P(3) is >= 300 and <= 305) return "Diners";
        return null;
    }

    // The Z library: Z.render frames the page at params.url in #zuora_payment and passes the page's answer to the callback.
    const string Script = """
        // Stands for Zuora's hosted payment page library: the global Z.
        (function () {
          var handlers = {}, current = null;
          window.addEventListener('message', function (e) {
            if (!current || e.source !== current.frame.contentWindow || e.origin !== current.origin || !e.data) return;
            if (e.data.type === 'zuora-hpm-height' && e.data.height > 0) current.frame.style.height = (e.data.height + 20) + 'px';
            if (e.data.type === 'zuora-hpm-result' && current.callback) current.callback(e.data.response);
          });
          window.Z = {
            setEventHandler: function (name, fn) { handlers[name] = fn; },
            render: function (params, prepopulateFields, callback) {
              var host = document.getElementById('zuora_payment');
              if (!host) throw new Error('Z.render: no element with id zuora_payment');
              var q = new URLSearchParams();
              ['id', 'key', 'locale', 'paymentGateway', 'signature', 'style', 'submitEnabled', 'tenantId', 'token'].forEach(function (k) {
                if (params[k] != null) q.set(k, String(params[k]));
              });
              Object.keys(prepopulateFields || {}).forEach(function (k) {
                if (prepopulateFields[k] != null) q.set(k, String(prepopulateFields[k]));
              });
              q.set('parentOrigin', location.origin);
              var url = new URL(params.url, location.href);
              var frame = document.createElement('iframe');
              frame.id = 'z_hppm_iframe';
              frame.title = 'Payment';
              frame.style.cssText = 'width:100%;height:520px;border:0';
              frame.src = url.href + (url.search ? '&' : '?') + q;
              var loaded = false;
              frame.onload = function () { if (!loaded && handlers.onloadCallback) { loaded = true; handlers.onloadCallback(); } };
              host.innerHTML = '';
              host.appendChild(frame);
              current = { frame: frame, origin: url.origin, callback: callback };
            }
          };
        })();
        """;
}
