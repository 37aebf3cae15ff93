/*
 * Asks the consumer API client whether the current user may add a given device, and whether a
 * current user exists. ValidateDevice rejects serial numbers with two fixed prefixes without
 * calling the API. Otherwise it requires both serial validation and the add-modem permission check
 * to pass.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System;
using System.Threading.Tasks;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class ValidationHelper : IValidationHelper
{
    private readonly ICoreConsumerApiClient _coreConsumerApiClient;

    public ValidationHelper(ICoreConsumerApiClient coreConsumerApiClient)
    {
        _coreConsumerApiClient = coreConsumerApiClient;
    }

    public async Task<bool> ValidateDevice(string deviceSN, string meid)
    {
        if (deviceSN.StartsWith("13033") || deviceSN.StartsWith("E1303"))
            return false;

        var serialValidationAsync = _coreConsumerApiClient.ValidateSerialAsync(deviceSN, meid);
        var userValidationAsync = _coreConsumerApiClient.CanUserAddModemAsync(deviceSN);

        // Both calls run concurrently; if either throws, the exception reaches the caller, unlike
        // IsUserValid, which maps any failure to false.
        await Task.WhenAll(serialValidationAsync, userValidationAsync);

        var isSerialValid = serialValidationAsync.Result;
        var canAddModem = userValidationAsync.Result;

        if (!isSerialValid.IsValidSerial || !canAddModem.Result)
        {
            return false;
        }

        return true;
    }
    public async Task<bool> IsUserValid()
    {
        try
        {
            var userId = await _coreConsumerApiClient.GetCurrentUserIdAsync();

            return userId != 0;
        }
        catch (Exception)
        {
            return false;
        }

    }
}
