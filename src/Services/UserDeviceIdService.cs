/*
 * Gives the browser a stable device ID: it reads the ID from local storage and, when none is
 * found, stores a new GUID so later calls return the same value.
 */
using Blazored.LocalStorage;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services
{
    public class UserDeviceIdService : IUserDeviceIdService
    {
        private const string DeviceIdKey = "MMBlazorUserDeviceId";

        private readonly ILocalStorageService _localStorageService;

        public UserDeviceIdService(ILocalStorageService localStorageService)
        {
            _localStorageService = localStorageService;
        }

        public async Task<string> GetDeviceIdAsync()
        {
            string? userDeviceId = await _localStorageService.GetItemAsStringAsync(DeviceIdKey);
            // An empty stored string counts as missing and is replaced.
            if (string.IsNullOrEmpty(userDeviceId))
            {
                userDeviceId = Guid.NewGuid().ToString();
                await _localStorageService.SetItemAsStringAsync(DeviceIdKey, userDeviceId);
            }

            return userDeviceId;
        }

    }
}
