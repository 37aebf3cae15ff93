/*
 * Loads a user's regular and smart tag (OD) notification opt-ins from the consumer API, splits
 * them into account-wide and per-device groups keyed by category and modem id, tracks which
 * devices have an active channel, and posts the edited choices back. OnInitializedWithLoadingAsync
 * drives loading in a fixed order: devices first, then global options, then per-device options,
 * all filling the shared dictionaries the page binds to. Edits go through OnIsCheckedChanged and
 * ToggleNotificationPreference, which enable the save button. Save builds both request bodies from
 * those same dictionaries and disables the button again once both calls succeed.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Models.NotificationSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Mapster;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.Notifications;

public class NotificationSettingsViewModel : WebViewModel
{
    /// <summary>
    /// Used both to read opt-ins during loading and to write them back in Save.
    /// </summary>
    protected readonly ICoreConsumerApiClient _consumerClient;
    private readonly INotificationService _notificationService;
    /// <summary>
    /// Category id that GetCategory resolves to the smart tag category, registered during global
    /// loading with the localized SmartTagNotification text as its name.
    /// </summary>
    public const int SmartTagNotificationCategoryId = 32767;

    private IStringLocalizer<App> _localizer { get; set; }
    public NotificationCategory CategorySmartTag { get; set; }
    /// <summary>
    /// Starts true so nothing can be saved before an edit; Save sets it back to true after a
    /// successful save.
    /// </summary>
    private bool _disableSaveButton = true;

    /// <summary>
    /// Account-wide opt-ins (no modem id) whose DeviceNotificationSupported flag is off, keyed by
    /// category id; Save sends these apart from BuildNotificationsForSave's output.
    /// </summary>
    public Dictionary<int, List<Notification>> GenericCategories { get; set; } = new();
    /// <summary>
    /// Account-wide opt-ins whose DeviceNotificationSupported flag is on, keyed by category id.
    /// </summary>
    public Dictionary<int, List<Notification>> DeviceCategories { get; set; } = new();
    public Dictionary<int, NotificationCategory> Categories { get; set; } = new();
    /// <summary>
    /// Outer key is modem id, inner key is category id; filled by LoadPerDeviceNotifications and
    /// read by UpdateDeviceSettings and BuildNotificationsForSave.
    /// </summary>
    public Dictionary<int, Dictionary<int, List<Notification>>> PerDeviceCategories { get; set; } = new();
    /// <summary>
    /// Per-device smart tag opt-ins keyed by modem id.
    /// </summary>
    public Dictionary<int, List<Notification>> PerDeviceOdNotifications { get; set; } = new();
    /// <summary>
    /// Account-wide smart tag opt-ins, those whose ModemId is null.
    /// </summary>
    public List<Notification> ODNotifications { get; set; } = new();
    public List<DeviceInfo> Devices { get; set; } = new();
    public bool DisableSaveButton
    {
        get => _disableSaveButton;
        set
        {
            _disableSaveButton = value;
            // Raising the change lets bound UI re-render when the button state flips.
            OnPropertyChanged(nameof(DisableSaveButton));
        }
    }

    public bool PerDeviceNotificationEnabled { get; set; }

    public int SelectedDeviceId { get; set; }
    /// <summary>
    /// Replaced in the constructor by localized text, which loading then uses as the smart tag
    /// category's display name.
    /// </summary>
    public string SmartTagNotification = "Smart Tag Notification";

    public NotificationSettingsViewModel(ICoreConsumerApiClient consumerClient,
        IProgressService progressService,
        INavigationManager navigationManager,
        IBrowserHelper browserHelper,
        IStringLocalizer<App> localizer,
        INotificationService notificationService) : base(progressService, navigationManager, browserHelper)
    {
        _consumerClient = consumerClient;
        IsBusy = true;
        _localizer = localizer;
        _notificationService = notificationService;
        // Must run before loading, because LoadGlobalNotificationOptions copies this text into the
        // smart tag category.
        SmartTagNotification = _localizer[nameof(SmartTagNotification)];
    }

    /// <summary>
    /// Unknown ids yield a new empty NotificationCategory, so callers get no null and no
    /// KeyNotFoundException.
    /// </summary>
    public NotificationCategory GetCategory(int key)
    {
        if (Categories.ContainsKey(key))
            return Categories[key];

        return new NotificationCategory();
    }

    public override async Task OnInitializedWithLoadingAsync()
    {
        await GetNotificationSettingsFromApi();
        await base.OnInitializedWithLoadingAsync();
    }

    private async Task GetNotificationSettingsFromApi()
    {
        var allNotificationTypes = await _consumerClient.GetAllNotificationTypesAsync(false);
        var allODNotificationTypes = await _consumerClient.RetrieveAllODNotificationTypesAsync(false);
        // The preference arrives as a string; "True" or "false" parse, but a value such as "yes"
        // or null fails and then nothing is loaded, leaving every collection empty.
        if (bool.TryParse(allNotificationTypes.HasPerDeviceNotificationPreference, out var result))
        {
            PerDeviceNotificationEnabled = result;
            // Devices must be filled before SelectedDeviceId is picked from them.
            LoadDevices(allNotificationTypes, allODNotificationTypes);
            // The first device starts as the selected one; with no devices none is selected.
            SelectedDeviceId = Devices.FirstOrDefault()?.ModemId ?? 0;
            LoadGlobalNotificationOptions(allNotificationTypes, allODNotificationTypes);
            LoadPerDeviceNotifications(allNotificationTypes, allODNotificationTypes);
        }
    }

    /// <summary>
    /// Flipping this decides whether BuildNotificationsForSave adds the per-device entries to the
    /// request.
    /// </summary>
    public void ToggleNotificationPreference()
    {
        PerDeviceNotificationEnabled = !PerDeviceNotificationEnabled;
        DisableSaveButton = false;
    }

    private void LoadDevices(AllUserNotificationTypesResponse allNotificationTypes, ODNotificationTypesResponse allODNotificationTypes)
    {
        // Mapster maps each modem info entry to a DeviceInfo, replacing any earlier list.
        Devices = allNotificationTypes.UserModemInfo.Adapt<List<DeviceInfo>>();
        FillDeviceSettings(allNotificationTypes, allODNotificationTypes);
    }

    private void FillDeviceSettings(AllUserNotificationTypesResponse allNotificationTypes, ODNotificationTypesResponse allODNotificationTypes)
    {
        foreach (var device in Devices)
        {
            // A device is flagged when at least one of its opt-ins has a channel both enabled and
            // allowed; for example EmailEnabled true with EmailAllowed false, and SMS and push
            // off, leaves it false.
            device.HasDeviceNotifications = allNotificationTypes.AllUserNotificationOptins.Any(d =>
                d.ModemId == device.ModemId && ((d.EmailEnabled && d.EmailAllowed) || ( d.SMSEnabled && d.SMSAllowed ) ||
                                                (d.PushEnabled && d.PushAllowed)));

            device.HasSmartTagNotifications = allODNotificationTypes.OdNotificationOptIns.Any(d =>
                d.ModemId == device.ModemId && ((d.EmailEnabled && d.EmailAllowed) || ( d.SMSEnabled && d.SMSAllowed ) ||
                                            (d.PushEnabled && d.PushAllowed)));
        }
    }

    private void LoadGlobalNotificationOptions(AllUserNotificationTypesResponse allNotificationTypes, ODNotificationTypesResponse allODNotificationTypes)
    {
        // A null ModemId marks an account-wide opt-in.
        var globalSettings = allNotificationTypes.AllUserNotificationOptins.Where(n => n.ModemId == null);

        foreach (var option in globalSettings)
        {
            // Categories are registered as they are met, so GetCategory can resolve every category
            // id that appears in the data.
            PushCategory(option.CategoryId, option.CategoryDisplayName);

            if (option.DeviceNotificationSupported)
                PushNotificationToCategory(DeviceCategories, option.Adapt<Notification>());
            else
                PushNotificationToCategory(GenericCategories, option.Adapt<Notification>());
        }
        // The smart tag category is added after the API's own categories; if an API category
        // already used this id, PushCategory keeps that earlier entry.
        CategorySmartTag = new NotificationCategory { CategoryId = SmartTagNotificationCategoryId, DisplayName = SmartTagNotification };
        PushCategory(SmartTagNotificationCategoryId, SmartTagNotification);

        var GlobalODNotifications = allODNotificationTypes.OdNotificationOptIns.Where(n=> n.ModemId == null);
        foreach (var option in GlobalODNotifications)
        {
            ODNotifications.Add(option.Adapt<Notification>());
        }
    }

    private void LoadPerDeviceNotifications(AllUserNotificationTypesResponse allNotificationTypes, ODNotificationTypesResponse allODNotificationTypes)
    {
        // Only entries with a modem id pass, which the ModemId.Value reads below rely on.
        var perDeviceSettings = allNotificationTypes.AllUserNotificationOptins.Where(n => n.ModemId != null);

        foreach (var option in perDeviceSettings)
        {
            PushCategory(option.CategoryId, option.CategoryDisplayName);

            if (option.DeviceNotificationSupported)
                PushNotificationToPerDeviceCategory(option.ModemId.Value, option.Adapt<Notification>());
            else
                PushNotificationToPerDeviceCategory(option.ModemId.Value, option.Adapt<Notification>());
        }
        CategorySmartTag = new NotificationCategory { CategoryId = SmartTagNotificationCategoryId, DisplayName = SmartTagNotification };
        var odPerDeviceSettings = allODNotificationTypes.OdNotificationOptIns.Where(n => n.ModemId != null);
        foreach (var option in odPerDeviceSettings)
        {
            PushODNotificationToPerDeviceNotifications(option.ModemId.Value, option.Adapt<Notification>());
        }
    }

    /// <summary>
    /// Adds only when absent, so the first display name seen for an id is kept and later ones are
    /// ignored.
    /// </summary>
    private void PushCategory(int id, string displayName)
    {
        if (!Categories.ContainsKey(id))
        {
            Categories.Add(id, new NotificationCategory
            {
                CategoryId = id,
                DisplayName = displayName
            });
        }
    }

    /// <summary>
    /// Appends to the category's list, creating it on the first notification; list order follows
    /// the order of the API data.
    /// </summary>
    private void PushNotificationToCategory(Dictionary<int, List<Notification>> datasource, Notification notification)
    {
        if (datasource.ContainsKey(notification.CategoryId))
        {
            datasource[notification.CategoryId].Add(notification);
        }
        else
        {
            datasource.Add(notification.CategoryId, new List<Notification>(1) { notification });
        }
    }

    /// <summary>
    /// The device's inner dictionary is created on first use, then filled through
    /// PushNotificationToCategory.
    /// </summary>
    private void PushNotificationToPerDeviceCategory(int modemId, Notification notification)
    {
        if (PerDeviceCategories.ContainsKey(modemId))
        {
            PushNotificationToCategory(PerDeviceCategories[modemId], notification);
        }
        else
        {
            PerDeviceCategories.Add(modemId, new Dictionary<int, List<Notification>>());
            PushNotificationToCategory(PerDeviceCategories[modemId], notification);
        }
    }

    /// <summary>
    /// Groups smart tag opt-ins into one list per modem id, created on first use.
    /// </summary>
    private void PushODNotificationToPerDeviceNotifications(int modemId, Notification notification)
    {
        if (PerDeviceOdNotifications.ContainsKey(modemId))
        {
            PerDeviceOdNotifications[modemId].Add(notification);
        }
        else
        {
            PerDeviceOdNotifications.Add(modemId, new List<Notification>() { notification });
        }
    }

    /// <summary>
    /// Called after a checkbox changes: recomputes the selected device's flags, then enables
    /// saving.
    /// </summary>
    public void OnIsCheckedChanged()
    {
        UpdateDeviceSettings();
        if (DisableSaveButton)
        {
          DisableSaveButton = false;   
        }
    }

    /// <summary>
    /// Recomputes both flags for the selected device only, from the edited Configuration values
    /// rather than the raw API flags. Both start at false, so a device with no entries ends up
    /// unflagged; if no device has SelectedDeviceId, for example 0 with an empty list, nothing
    /// changes.
    /// </summary>
    public void UpdateDeviceSettings()
    {
        var device = Devices.FirstOrDefault(device => device.ModemId == SelectedDeviceId);
        if (device != null)
        {
            device.HasDeviceNotifications = false;
            device.HasSmartTagNotifications = false;

            if (PerDeviceCategories.TryGetValue(SelectedDeviceId, out var categories))
            {
                foreach (var categoryNotifications in categories.Values)
                {
                    // One enabled and allowed channel in any category is enough, so the loop stops
                    // at the first hit.
                    if (categoryNotifications.Any(x => x.Configuration.Values.Any(y => y.Enabled && y.Allowed)))
                    {
                        device.HasDeviceNotifications = true;
                        break;
                    }
                }
            }


            if (PerDeviceOdNotifications.TryGetValue(SelectedDeviceId, out var deviceNotifications))
            {
                foreach (var notification in deviceNotifications)
                {
                    if (notification.Configuration.Values.Any(y => y.Enabled && y.Allowed))
                    {
                        device.HasSmartTagNotifications = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Only records the id; the device's flags are recomputed on the next OnIsCheckedChanged.
    /// </summary>
    public void HandleDeviceSelected(int modelId)
    {
        SelectedDeviceId = modelId;
    }

    /// <summary>
    /// Returns device-supported account-wide opt-ins and account-wide smart tag opt-ins, plus,
    /// while per-device mode is on, every per-device entry stamped with its modem id.
    /// </summary>
    protected (List<UserNotificationOptInParameters>, List<ODNotificationOptInParameters>) BuildNotificationsForSave()
    {
        var updatedNotifications = DeviceCategories.Values.SelectMany(n => n).Adapt<List<UserNotificationOptInParameters>>();
        var updatedOdNotifications = ODNotifications.Adapt<List<ODNotificationOptInParameters>>();

        if (PerDeviceNotificationEnabled)
        {
            var updatedDeviceNotifications = new List<UserNotificationOptInParameters>();

            foreach (var device in PerDeviceCategories)
            {
                foreach (var category in device.Value)
                {
                  
                    var updatedCategory = category.Value.Adapt<List<UserNotificationOptInParameters>>();
                    // ModemId comes from the dictionary key, so each request entry names its
                    // device.
                    updatedCategory.ForEach(x => x.ModemId = device.Key);
                    updatedDeviceNotifications.AddRange(updatedCategory);
                }
            }

            var updatedOdDeviceNotifications = new List<ODNotificationOptInParameters>();
            foreach (var device in PerDeviceOdNotifications)
            {
          
                var updatedOdNotification = device.Value.Adapt<List<ODNotificationOptInParameters>>();
                updatedOdNotification.ForEach(x=> x.ModemId = device.Key);
                    updatedOdDeviceNotifications.AddRange(updatedOdNotification);
            }

            // Account-wide entries come first, followed by the per-device ones.
            updatedNotifications = updatedNotifications.Union(updatedDeviceNotifications).ToList();
            updatedOdNotifications = updatedOdNotifications.Union(updatedOdDeviceNotifications).ToList();
        }

        return (updatedNotifications, updatedOdNotifications);
    }

    public async Task Save()
    {
        // Generic categories are sent whatever the per-device preference is, placed ahead of
        // BuildNotificationsForSave's entries.
        var updatedNotifications = GenericCategories.Values.SelectMany(n => n).Adapt<List<UserNotificationOptInParameters>>();
        var (parameters, odParameters) = BuildNotificationsForSave();

        var settings = new UserNotificationTypeOptInRequest
        {
            HasPerDeviceNotificationPreference = PerDeviceNotificationEnabled.ToString(),
            UserNotificationOptIns = updatedNotifications.Concat(parameters).ToList()
        };
        
        var odResult = new ODNotificationTypeOptinRequest()
        {
            OdNotificationOptIns = odParameters
        };

        try
        {
            // Shown inside the try so the finally block hides it whether the calls succeed or
            // fail.
            ShowProgressIndicator("Loading...");
            await _consumerClient.UpdateUserNotificationTypeOptInsAsync(settings);
            // Runs only after the first update returns; if this one throws, the first update has
            // already been sent and the error message is shown.
            await _consumerClient.UpdateAllODNotificationTypeOptInsAsync(odResult);
            _notificationService.ShowOperationSuccessful(_localizer["NotificationSettingsSaved"]);
            // Reached only on success; after a failure the button stays enabled so the user can
            // try again.
            DisableSaveButton = true;
        }
        catch
        {
            _notificationService.ShowError(_localizer["ErrorSavingNotificationSettings"]);
        }
        finally
        {
            HideProgressIndicator();
        }
     }
}
