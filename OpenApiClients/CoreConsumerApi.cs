// The product's Core Consumer API client (interface, client and DTOs), written as a plain HTTP client.
#nullable disable
using System.Text.Json.Serialization;

namespace ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;

/// <summary>
/// Implemented by CoreConsumerApiClient and registered as a typed client. Each method maps to one
/// POST under the "core" area.
/// </summary>
public interface ICoreConsumerApiClient
{
    Task<int> GetCurrentUserIdAsync();
    Task<UserDetailsResponse> AccountDetailsAsync(bool forceRefresh, string userId);
    Task<UpdateAccountResponse> AccountUpdateAsync(UpdateAccountParameters request);
    Task<BoolValueResponse> IsValidStateZipComboAsync(string zip, string state, string country);
    Task<UpdatePasswordResponse> UpdatePasswordAsync(UpdatePasswordParameters request);
    Task MarkForDeletionAsync();
    Task<ValidateSerialResponse> ValidateSerialAsync(string serialNumber, string meid);
    Task<GetModemTypeResponse> GetModemTypeAsync(string serialNumber);
    Task<ResultResponse> CanUserAddModemAsync(string serialNumber);
    Task<bool> Feature2Async(string featureName);
    Task<ManualImageUploadInfoResponse> GetManualImageUploadInfoAsync(int userId);
    Task<CreateImageBatchResponse> CreateImageBatchAsync(CreateImageBatchRequest request);
    Task<GetPendingVideoAndHighResIdsResponse> GetPendingVideoAndHighResIdsAsync();
    Task<GetAlbumsResponse> GetAlbumsAsync(string searchTerm, int? count);
    Task<Album> EditAlbumAsync(int albumId, EditAlbumRequest request);
    Task<Album> EditFavoritesAlbumAsync(EditFavoritesAlbumRequest request);
    Task<ListSavedSearchesResponse> ListSavedSearchesAsync();
    Task<SuccessResponse> EditSavedSearchAsync(EditSavedSearchParameters request);
    Task<GetIRTagsResponse> GetIRTagsAsync();
    [Obsolete]
    Task<IRTagCollection> UpdateIrTagCoverPhotoAsync(IRTagCollectionRequest request);
    Task<GetSharedCollectionsResponse> GetSharedCollectionsAsync();
    Task<SuccessResponse> UpdateCoverPhotoAsync(UpdateCoverPhotoRequest request);
    Task<GetDevicesResponse> DevicesAsync();
    Task<GetDevicesResponse> DevicesWithAppTimeAsync();
    Task<GetSingleDeviceResponse> GetSingleDeviceAsync(int deviceId);
    Task AcceptSoftwareUpdateAsync(AcceptSoftwareUpdateRequest request);
    Task<GetGroupedSettingsResponse> GetGroupedSettingsAsync(int deviceId);
    Task<SaveDeviceSettingsResponse> SaveDeviceSettingsAsync(SaveDeviceSettingsRequest request);
    Task<AllUserNotificationTypesResponse> GetAllNotificationTypesAsync(bool includeDisabled);
    Task<ODNotificationTypesResponse> RetrieveAllODNotificationTypesAsync(bool includeDisabled);
    Task UpdateUserNotificationTypeOptInsAsync(UserNotificationTypeOptInRequest request);
    Task UpdateAllODNotificationTypeOptInsAsync(ODNotificationTypeOptinRequest request);
    Task<ListUserNotificationCenterMessagesResponse> ListUserNotificationCenterMessagesAsync(bool includeDeleted);
    Task<SuccessResponse> MarkNotificationCenterMessageAsReadAsync(MarkNotificationCenterMessageAsReadParameters request);
    Task<ResultResponse> DeleteNotificationCenterMessageAsync(DeleteMessageParametersRequest request);
    Task<UserTieredPlanTotalsResponse> GetUserTieredPlanTotalsAsync();
    Task<GetUsersActiveCamerasResponse> GetUsersActiveCamerasAsync();
    Task<CancellationFlowQuestionsResponse> GetCancellationFlowQuestionsV2Async(CancellationStartRequest request);
    Task SaveCancellationFlowQuestionsAsync(SaveCancellationFlowRequest request);
    Task<CancellationConfirmationDetailsResponse> GetCancellationConfirmationDetailsAsync(GetCancellationConfirmationDetailsRequest request);
}

/// <summary>
/// Each method posts to a path named after itself without "Async", so DevicesAsync posts to
/// core/Devices. Its arguments travel as properties of one anonymous object, and their names become
/// camelCase JSON keys.
/// </summary>
public class CoreConsumerApiClient(HttpClient httpClient) : ApiClientBase(httpClient, "core"), ICoreConsumerApiClient
{
    /// <summary>
    /// The body is parsed as a bare JSON number; an empty body gives 0.
    /// </summary>
    public Task<int> GetCurrentUserIdAsync() => Post<int>();
    /// <summary>
    /// Sends {"forceRefresh":true,"userId":"..."}. A null userId is still sent as "userId":null,
    /// because the options don't skip null values.
    /// </summary>
    public Task<UserDetailsResponse> AccountDetailsAsync(bool forceRefresh, string userId) => Post<UserDetailsResponse>(new { forceRefresh, userId });
    /// <summary>
    /// new { request } nests the DTO, so the body is {"request":{"firstName":...}} rather than the
    /// bare object. Every method taking a single request object follows this shape.
    /// </summary>
    public Task<UpdateAccountResponse> AccountUpdateAsync(UpdateAccountParameters request) => Post<UpdateAccountResponse>(new { request });
    public Task<BoolValueResponse> IsValidStateZipComboAsync(string zip, string state, string country) => Post<BoolValueResponse>(new { zip, state, country });
    public Task<UpdatePasswordResponse> UpdatePasswordAsync(UpdatePasswordParameters request) => Post<UpdatePasswordResponse>(new { request });
    /// <summary>
    /// Uses the result-less Post, so whatever a successful reply contains is discarded.
    /// </summary>
    public Task MarkForDeletionAsync() => Post();
    public Task<ValidateSerialResponse> ValidateSerialAsync(string serialNumber, string meid) => Post<ValidateSerialResponse>(new { serialNumber, meid });
    public Task<GetModemTypeResponse> GetModemTypeAsync(string serialNumber) => Post<GetModemTypeResponse>(new { serialNumber });
    public Task<ResultResponse> CanUserAddModemAsync(string serialNumber) => Post<ResultResponse>(new { serialNumber });
    /// <summary>
    /// Read as a bare JSON true or false; an empty body gives false.
    /// </summary>
    public Task<bool> Feature2Async(string featureName) => Post<bool>(new { featureName });
    public Task<ManualImageUploadInfoResponse> GetManualImageUploadInfoAsync(int userId) => Post<ManualImageUploadInfoResponse>(new { userId });
    public Task<CreateImageBatchResponse> CreateImageBatchAsync(CreateImageBatchRequest request) => Post<CreateImageBatchResponse>(new { request });
    public Task<GetPendingVideoAndHighResIdsResponse> GetPendingVideoAndHighResIdsAsync() => Post<GetPendingVideoAndHighResIdsResponse>();
    /// <summary>
    /// A null count is sent as "count":null rather than being omitted.
    /// </summary>
    public Task<GetAlbumsResponse> GetAlbumsAsync(string searchTerm, int? count) => Post<GetAlbumsResponse>(new { searchTerm, count });
    /// <summary>
    /// The id sits beside the nested DTO:
    /// {"albumId":5,"request":{"albumName":...,"coverPhoto":...}}.
    /// </summary>
    public Task<Album> EditAlbumAsync(int albumId, EditAlbumRequest request) => Post<Album>(new { albumId, request });
    public Task<Album> EditFavoritesAlbumAsync(EditFavoritesAlbumRequest request) => Post<Album>(new { request });
    public Task<ListSavedSearchesResponse> ListSavedSearchesAsync() => Post<ListSavedSearchesResponse>();
    public Task<SuccessResponse> EditSavedSearchAsync(EditSavedSearchParameters request) => Post<SuccessResponse>(new { request });
    public Task<GetIRTagsResponse> GetIRTagsAsync() => Post<GetIRTagsResponse>();
    /// <summary>
    /// Obsolete makes each call site a compiler warning, but the call still posts to
    /// core/UpdateIrTagCoverPhoto.
    /// </summary>
    [Obsolete]
    public Task<IRTagCollection> UpdateIrTagCoverPhotoAsync(IRTagCollectionRequest request) => Post<IRTagCollection>(new { request });
    public Task<GetSharedCollectionsResponse> GetSharedCollectionsAsync() => Post<GetSharedCollectionsResponse>();
    public Task<SuccessResponse> UpdateCoverPhotoAsync(UpdateCoverPhotoRequest request) => Post<SuccessResponse>(new { request });
    public Task<GetDevicesResponse> DevicesAsync() => Post<GetDevicesResponse>();
    /// <summary>
    /// Returns the same GetDevicesResponse shape as DevicesAsync but posts to
    /// core/DevicesWithAppTime.
    /// </summary>
    public Task<GetDevicesResponse> DevicesWithAppTimeAsync() => Post<GetDevicesResponse>();
    public Task<GetSingleDeviceResponse> GetSingleDeviceAsync(int deviceId) => Post<GetSingleDeviceResponse>(new { deviceId });
    /// <summary>
    /// Result-less, like the two opt-in updates and SaveCancellationFlowQuestionsAsync: only
    /// success or an ApiException comes back.
    /// </summary>
    public Task AcceptSoftwareUpdateAsync(AcceptSoftwareUpdateRequest request) => Post(new { request });
    public Task<GetGroupedSettingsResponse> GetGroupedSettingsAsync(int deviceId) => Post<GetGroupedSettingsResponse>(new { deviceId });
    public Task<SaveDeviceSettingsResponse> SaveDeviceSettingsAsync(SaveDeviceSettingsRequest request) => Post<SaveDeviceSettingsResponse>(new { request });
    public Task<AllUserNotificationTypesResponse> GetAllNotificationTypesAsync(bool includeDisabled) => Post<AllUserNotificationTypesResponse>(new { includeDisabled });
    public Task<ODNotificationTypesResponse> RetrieveAllODNotificationTypesAsync(bool includeDisabled) => Post<ODNotificationTypesResponse>(new { includeDisabled });
    public Task UpdateUserNotificationTypeOptInsAsync(UserNotificationTypeOptInRequest request) => Post(new { request });
    public Task UpdateAllODNotificationTypeOptInsAsync(ODNotificationTypeOptinRequest request) => Post(new { request });
    public Task<ListUserNotificationCenterMessagesResponse> ListUserNotificationCenterMessagesAsync(bool includeDeleted) => Post<ListUserNotificationCenterMessagesResponse>(new { includeDeleted });
    public Task<SuccessResponse> MarkNotificationCenterMessageAsReadAsync(MarkNotificationCenterMessageAsReadParameters request) => Post<SuccessResponse>(new { request });
    public Task<ResultResponse> DeleteNotificationCenterMessageAsync(DeleteMessageParametersRequest request) => Post<ResultResponse>(new { request });
    public Task<UserTieredPlanTotalsResponse> GetUserTieredPlanTotalsAsync() => Post<UserTieredPlanTotalsResponse>();
    public Task<GetUsersActiveCamerasResponse> GetUsersActiveCamerasAsync() => Post<GetUsersActiveCamerasResponse>();
    /// <summary>
    /// Only the Async suffix is stripped, so this posts to core/GetCancellationFlowQuestionsV2.
    /// </summary>
    public Task<CancellationFlowQuestionsResponse> GetCancellationFlowQuestionsV2Async(CancellationStartRequest request) => Post<CancellationFlowQuestionsResponse>(new { request });
    public Task SaveCancellationFlowQuestionsAsync(SaveCancellationFlowRequest request) => Post(new { request });
    public Task<CancellationConfirmationDetailsResponse> GetCancellationConfirmationDetailsAsync(GetCancellationConfirmationDetailsRequest request) => Post<CancellationConfirmationDetailsResponse>(new { request });
}

// Shared small responses
public class SuccessResponse { public bool Success { get; set; } }
/// <summary>
/// Message stays null when the reply leaves it out.
/// </summary>
public class ResultResponse { public bool Result { get; set; } public string Message { get; set; } }
public class BoolValueResponse { public bool Response { get; set; } }

// Account
public class UserDetailsResponse
{
    public string Username { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Address1 { get; set; }
    public string Address2 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Country { get; set; }
    public string Zip { get; set; }
    public string PrimaryPhone { get; set; }
    public string SecondaryPhone { get; set; }
    public string DeclaredCountry { get; set; }
    public string ZuoraCustomerId { get; set; }
}

/// <summary>
/// The postal code is sent as PostalCode, while UserDetailsResponse reads it back as Zip, so
/// copying details into this request needs that mapping.
/// </summary>
public class UpdateAccountParameters
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Address1 { get; set; }
    public string Address2 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Country { get; set; }
    public string PostalCode { get; set; }
    public string PrimaryPhone { get; set; }
    public string SecondaryPhone { get; set; }
    public string Email { get; set; }
    public string ConfirmEmail { get; set; }
}

public class UpdateAccountResponse { public bool Result { get; set; } }

public class UpdatePasswordParameters
{
    public string OldPassword { get; set; }
    public string NewPassword { get; set; }
    public string NewPasswordConfirmation { get; set; }
}

/// <summary>
/// Has no properties, so any JSON object in the reply is accepted and its fields dropped; an empty
/// reply yields null.
/// </summary>
public class UpdatePasswordResponse { }

// Modems and activation
public class ValidateSerialResponse { public bool IsValidSerial { get; set; } }
/// <summary>
/// ModemType is null if the reply omits it, so check it before reading Model.
/// </summary>
public class GetModemTypeResponse { public ModemTypeInfo ModemType { get; set; } }
/// <summary>
/// AllowedPlanTypes is one string, and nothing here splits or parses it.
/// </summary>
public class ModemTypeInfo { public string Model { get; set; } public string AllowedPlanTypes { get; set; } }

// Image import
public class ManualImageUploadInfoResponse
{
    /// <summary>
    /// Held as long, so values beyond the int range are read without overflow.
    /// </summary>
    public long MaxFileSizeInKb { get; set; }
    public ICollection<string> AllowedFileExtensions { get; set; }
    public ICollection<ManualUploadFolder> AllowedFolders { get; set; }
    public int ImagesAllowed { get; set; }
    public int ImagesUsed { get; set; }
    public int DisplayUploadImagesAvailable { get; set; }
    public int DisplayUploadImagesUsed { get; set; }
    public int BatchUploadLimit { get; set; }
    public bool HasActiveSubscription { get; set; }
}

public class ManualUploadFolder { public string Name { get; set; } }
/// <summary>
/// Serialized as a JSON array. A null collection is sent as "fileNames":null.
/// </summary>
public class CreateImageBatchRequest { public ICollection<string> FileNames { get; set; } }

public class CreateImageBatchResponse
{
    public int ManualUploadBatchId { get; set; }
    public int UserId { get; set; }
    public string StorageUrl { get; set; }
    public ICollection<ManualUploadBatchImage> BatchImages { get; set; }
}

public class ManualUploadBatchImage { public int ManualUploadBatchImageId { get; set; } public string UploadedFilename { get; set; } }

// Gallery collections
public class GetPendingVideoAndHighResIdsResponse { public ICollection<string> PendingHighResIds { get; set; } public ICollection<string> PendingVideoIds { get; set; } }
/// <summary>
/// Albums is null when the reply omits it.
/// </summary>
public class GetAlbumsResponse { public ICollection<Album> Albums { get; set; } }

/// <summary>
/// ModifiedOn is nullable, so a missing or null date stays null.
/// </summary>
public class Album
{
    public int AlbumId { get; set; }
    public string Name { get; set; }
    public string CoverPhoto { get; set; }
    public DateTimeOffset? ModifiedOn { get; set; }
    public bool IsFavorite { get; set; }
}

public class EditAlbumRequest { public string AlbumName { get; set; } public string CoverPhoto { get; set; } }
public class EditFavoritesAlbumRequest { public string CoverPhoto { get; set; } }
public class ListSavedSearchesResponse { public ICollection<SavedSearch> SavedSearches { get; set; } }

public class SavedSearch
{
    /// <summary>
    /// Id is nullable here, while EditSavedSearchParameters.Id is not, so passing a search to
    /// EditSavedSearchAsync requires a concrete id value.
    /// </summary>
    public int? Id { get; set; }
    public string Name { get; set; }
    public string CoverPhoto { get; set; }
    public DateTimeOffset? ModifiedOn { get; set; }
    public bool? HighRes { get; set; }
    public ICollection<int> CameraIds { get; set; }
    public ICollection<int> FolderIds { get; set; }
    public ICollection<int> TagIds { get; set; }
    /// <summary>
    /// IrTagIds are strings, while the other id lists are ints, so they are not interchangeable
    /// with TagIds.
    /// </summary>
    public ICollection<string> IrTagIds { get; set; }
    public ICollection<int> Ratings { get; set; }
    public ICollection<int> MoonPhases { get; set; }
    public int? TemperatureLow { get; set; }
    public int? TemperatureHigh { get; set; }
    public float? PressureLow { get; set; }
    public float? PressureHigh { get; set; }
    public bool? Flash { get; set; }
    public DateTimeOffset? DateLow { get; set; }
    public DateTimeOffset? DateHigh { get; set; }
    /// <summary>
    /// TimeLow and TimeHigh are plain strings and are passed through as the server sends them, with
    /// no time parsing here.
    /// </summary>
    public string TimeLow { get; set; }
    public string TimeHigh { get; set; }
}

public class EditSavedSearchParameters { public int Id { get; set; } public string Name { get; set; } public string CoverPhoto { get; set; } }
/// <summary>
/// Reading is case-insensitive, so "irTags" or "IRTags" both fill IRTags; writing would produce
/// "irTags".
/// </summary>
public class GetIRTagsResponse { public ICollection<IRTagCollection> IRTags { get; set; } }
public class IRTagCollection { public string Name { get; set; } public string CoverPhoto { get; set; } public DateTimeOffset? ModifiedOn { get; set; } }
public class IRTagCollectionRequest { public string Name { get; set; } public string CoverPhoto { get; set; } }
public class GetSharedCollectionsResponse { public ICollection<SharedCollection> SharedCollections { get; set; } }

public class SharedCollection
{
    public int OwnerUserId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string CoverPhoto { get; set; }
    public DateTimeOffset? ModifiedOn { get; set; }
    /// <summary>
    /// Each entry holds only a CameraId, not the full Device type below.
    /// </summary>
    public ICollection<Devices> Devices { get; set; }
}

public class Devices { public int CameraId { get; set; } }
public class UpdateCoverPhotoRequest { public int CameraId { get; set; } public int OwnerUserId { get; set; } public string CoverPhoto { get; set; } }

// Image search parameters (also sent by CoreConsumerApiV2)
public class ImageSearchParameters
{
    public int PageSize { get; set; }
    public int PageIndex { get; set; }
    /// <summary>
    /// Sent as its number (0 or 1), because the options have no string enum converter.
    /// </summary>
    public ImageSortOrder Order { get; set; }
    public bool IsSharedGallery { get; set; }
    public bool? HighRes { get; set; }
    public bool? Flash { get; set; }
    public ICollection<int> CameraIds { get; set; }
    public ICollection<int> FolderIds { get; set; }
    public ICollection<int> TagIds { get; set; }
    public ICollection<string> IrTagIds { get; set; }
    public ICollection<int> Ratings { get; set; }
    public ICollection<int> MoonPhases { get; set; }
    public int? TemperatureLow { get; set; }
    public int? TemperatureHigh { get; set; }
    public float? PressureLow { get; set; }
    public float? PressureHigh { get; set; }
    public DateTimeOffset? DateLow { get; set; }
    public DateTimeOffset? DateHigh { get; set; }
    public string TimeLow { get; set; }
    public string TimeHigh { get; set; }
}

/// <summary>
/// The numeric values are what cross the wire, so renumbering members changes what the server
/// receives.
/// </summary>
public enum ImageSortOrder { TakenDescending = 0, SetDescending = 1 }

// Devices
public class GetDevicesResponse { public ICollection<Device> Devices { get; set; } }
public class GetSingleDeviceResponse { public Device Device { get; set; } }

/// <summary>
/// The discriminator "camera" creates a CameraDevice and "feeder" creates a FeederDevice. Because
/// IgnoreUnrecognizedTypeDiscriminators is set, an unknown value yields a plain Device whose
/// DeviceType is null instead of throwing. Serializing a CameraDevice through a Device reference
/// writes "deviceType":"camera".
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "deviceType", IgnoreUnrecognizedTypeDiscriminators = true)]
[JsonDerivedType(typeof(CameraDevice), "camera")]
[JsonDerivedType(typeof(FeederDevice), "feeder")]
public class Device
{
    // The kind comes from the "deviceType" discriminator; a device sent without one has none.
    [JsonIgnore]
    public string DeviceType => this switch { CameraDevice => "camera", FeederDevice => "feeder", _ => null };
    public int DeviceId { get; set; }
    public string DeviceName { get; set; }
    /// <summary>
    /// The camelCase policy writes MEID as "meid"; on read, any casing matches.
    /// </summary>
    public string MEID { get; set; }
    public string SerialNumber { get; set; }
    public int ModemId { get; set; }
    public string ModemType { get; set; }
    public string ModemTypeAllowedPlans { get; set; }
    /// <summary>
    /// Read from a number: 0 is Active, 1 is Paused, 2 is Canceled. A JSON string such as "Active"
    /// would fail, because no string enum converter is configured.
    /// </summary>
    public DeviceStatusType Status { get; set; }
    public int SignalStrength { get; set; }
    public int DeviceBatteryLevel { get; set; }
    public int MotorBatteryLevel { get; set; }
    public int ModemBatteryLevel { get; set; }
    /// <summary>
    /// FreeStorageBytes and TotalStorageBytes are longs, so byte counts above about 2 GB don't
    /// overflow.
    /// </summary>
    public long FreeStorageBytes { get; set; }
    public long TotalStorageBytes { get; set; }
    public string SoftwareVersion { get; set; }
    public DeviceFlags SettingsFlags { get; set; }
    public bool CanUploadVideo { get; set; }
    public string AvailableUpdateVersion { get; set; }
    public DateTimeOffset? LatestModemActivity { get; set; }
    /// <summary>
    /// A string, not parsed into a time here.
    /// </summary>
    public string NextFeedTime { get; set; }
    /// <summary>
    /// FeedLevelDetectorBattery and FeedLevel stay null when the reply doesn't include them.
    /// </summary>
    public int? FeedLevelDetectorBattery { get; set; }
    public int? FeedLevel { get; set; }
    public DeviceSubscription Subscription { get; set; }
}

/// <summary>
/// CameraDevice and FeederDevice add no members. They exist only so the discriminator selects a
/// type and DeviceType can report it.
/// </summary>
public class CameraDevice : Device { }
public class FeederDevice : Device { }
public enum DeviceStatusType { Active = 0, Paused = 1, Canceled = 2 }
public class DeviceFlags { public bool HasSDCard { get; set; } }

public class DeviceSubscription
{
    public long SubscriptionId { get; set; }
    public string PlanName { get; set; }
    public string PlanType { get; set; }
    /// <summary>
    /// The cycle and downgrade dates are plain strings, unlike EndOnDate, which is parsed as
    /// DateTimeOffset?.
    /// </summary>
    public string CycleStartDate { get; set; }
    public string CycleEndDate { get; set; }
    public bool IsUnlimited { get; set; }
    public string DowngradePlanName { get; set; }
    public string DowngradeEffectiveDate { get; set; }
    public bool CanUndoCancellation { get; set; }
    public bool CanUploadVideo { get; set; }
    public int TotalImagesUsed { get; set; }
    public int TotalImagesAvailable { get; set; }
    public int TotalVideoUsed { get; set; }
    public int TotalVideosAvailable { get; set; }
    public DateTimeOffset? EndOnDate { get; set; }
}

public class AcceptSoftwareUpdateRequest { public int Id { get; set; } }

// Device settings
public class GetGroupedSettingsResponse { public ICollection<GroupedSettings> GroupedSettings { get; set; } }

public class GroupedSettings
{
    /// <summary>
    /// Must arrive as a GUID string, or deserialization throws a JsonException.
    /// </summary>
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Name { get; set; }
    public string ToolTip { get; set; }
    public int Order { get; set; }
    public bool Disabled { get; set; }
    public ICollection<GroupedDeviceSetting> Settings { get; set; }
}

public class GroupedDeviceSetting
{
    public int Id { get; set; }
    public string SettingText { get; set; }
    public string DisplaySettingText { get; set; }
    public string SettingShortText { get; set; }
    public string SettingType { get; set; }
    /// <summary>
    /// MinLimit and MaxLimit stay null when a setting has no bound.
    /// </summary>
    public int? MinLimit { get; set; }
    public int? MaxLimit { get; set; }
    /// <summary>
    /// Value is a string whatever SettingType says, so numeric settings must be converted by the
    /// caller.
    /// </summary>
    public string Value { get; set; }
    public bool Displayable { get; set; }
    public bool DisplayOnSite { get; set; }
    public string ToolTip { get; set; }
    public string ToolTipTitle { get; set; }
    public int Order { get; set; }
    public ICollection<GroupedDeviceSettingOption> Options { get; set; }
}

public class GroupedDeviceSettingOption { public string Value { get; set; } public string DisplayText { get; set; } }

public class SaveDeviceSettingsRequest
{
    public int CameraId { get; set; }
    public int ModemId { get; set; }
    /// <summary>
    /// Reuses GroupedSettings, so groups returned by GetGroupedSettingsAsync can be edited and sent
    /// back in the same shape.
    /// </summary>
    public ICollection<GroupedSettings> Settings { get; set; }
}

public class SaveDeviceSettingsResponse { public bool SettingsSaved { get; set; } }

// Notification settings
public class AllUserNotificationTypesResponse
{
    /// <summary>
    /// Typed as string, so the reply must carry a JSON string here; a JSON true or false would make
    /// deserialization throw. UserNotificationTypeOptInRequest uses the same string type, so the
    /// value read can be sent back unchanged.
    /// </summary>
    public string HasPerDeviceNotificationPreference { get; set; }
    public ICollection<BasicModemInfo> UserModemInfo { get; set; }
    public ICollection<AllUserNotificationOptin> AllUserNotificationOptins { get; set; }
}

public class BasicModemInfo
{
    public int CameraId { get; set; }
    public string CameraName { get; set; }
    public string ModemType { get; set; }
    public string Meid { get; set; }
    public int ModemId { get; set; }
    public string SN { get; set; }
}

/// <summary>
/// Both opt-in types inherit these six flags, and they are read flat from the same JSON object as
/// the subclass's own properties.
/// </summary>
public class NotificationChannels
{
    public bool PushEnabled { get; set; }
    public bool PushAllowed { get; set; }
    public bool EmailEnabled { get; set; }
    public bool EmailAllowed { get; set; }
    public bool SMSEnabled { get; set; }
    public bool SMSAllowed { get; set; }
}

public class AllUserNotificationOptin : NotificationChannels
{
    /// <summary>
    /// Nullable, so an opt-in sent without a modem id keeps null.
    /// </summary>
    public int? ModemId { get; set; }
    public int CategoryId { get; set; }
    public string CategoryDisplayName { get; set; }
    public int NotificationTypeId { get; set; }
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public bool DeviceNotificationSupported { get; set; }
}

public class ODNotificationTypesResponse { public ICollection<ODNotificationOptIn> OdNotificationOptIns { get; set; } }

public class ODNotificationOptIn : NotificationChannels
{
    public int? ModemId { get; set; }
    public int ODNotificationTypeId { get; set; }
    public string Name { get; set; }
    public string DisplayName { get; set; }
}

public class UserNotificationTypeOptInRequest
{
    public string HasPerDeviceNotificationPreference { get; set; }
    public ICollection<UserNotificationOptInParameters> UserNotificationOptIns { get; set; }
}

/// <summary>
/// Carries only the Enabled flags and DeviceNotificationSupported. The Allowed flags read through
/// AllUserNotificationOptin are not sent back.
/// </summary>
public class UserNotificationOptInParameters
{
    public int NotificationTypeId { get; set; }
    public int? ModemId { get; set; }
    public bool PushEnabled { get; set; }
    public bool EmailEnabled { get; set; }
    public bool SMSEnabled { get; set; }
    public bool DeviceNotificationSupported { get; set; }
}

public class ODNotificationTypeOptinRequest { public ICollection<ODNotificationOptInParameters> OdNotificationOptIns { get; set; } }

/// <summary>
/// Has no SMS flag, unlike ODNotificationOptIn, so an SMS choice cannot be sent through this
/// request.
/// </summary>
public class ODNotificationOptInParameters
{
    public int ODNotificationTypeId { get; set; }
    public int? ModemId { get; set; }
    public bool PushEnabled { get; set; }
    public bool EmailEnabled { get; set; }
}

// Message center
public class ListUserNotificationCenterMessagesResponse { public ICollection<NotificationCenterMessage> Result { get; set; } }

/// <summary>
/// ReadOn is nullable, so a message without a read time keeps null; CreatedOn is not nullable.
/// </summary>
public class NotificationCenterMessage
{
    public int Id { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
    public DateTimeOffset CreatedOn { get; set; }
    public DateTimeOffset? ReadOn { get; set; }
}

/// <summary>
/// Sent nested, for example {"request":{"notificationId":7}}; DeleteMessageParametersRequest has
/// the same shape.
/// </summary>
public class MarkNotificationCenterMessageAsReadParameters { public int NotificationId { get; set; } }
public class DeleteMessageParametersRequest { public int NotificationId { get; set; } }

// Plans, cameras and cancellation
public class UserTieredPlanTotalsResponse { }
public class GetUsersActiveCamerasResponse { public ICollection<ActiveCamera> ActiveCameras { get; set; } }

public class ActiveCamera
{
    /// <summary>
    /// A long, matching DeviceSubscription.SubscriptionId.
    /// </summary>
    public long SubscriptionId { get; set; }
    public string CameraName { get; set; }
    public string MEID { get; set; }
    public int TotalImagesAvailable { get; set; }
}

/// <summary>
/// The camelCase policy writes ModemID as "modemID", lowering only its first letter.
/// </summary>
public class CancellationStartRequest { public int ModemID { get; set; } public ICollection<string> AllowedPlans { get; set; } }
public class CancellationFlowQuestionsResponse { public CancellationFlow CancellationFlow { get; set; } public ICollection<SupportSchedule> SupportSchedules { get; set; } }

public class CancellationFlow
{
    public string Id { get; set; }
    public bool DidCancelSubscription { get; set; }
    public bool DidRemoveSubscription { get; set; }
    public CancellationFlowText Initial { get; set; }
    public ICollection<CancellationFlowSection> Sections { get; set; }
}

public class CancellationFlowText
{
    public string DisplayName { get; set; }
    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string ListTitle { get; set; }
}

public class CancellationFlowSection : CancellationFlowText
{
    public string IconSource { get; set; }
    public ICollection<Question> Questions { get; set; }
}

public class Question
{
    /// <summary>
    /// Typed object, so reading stores a JsonElement here. Writing serializes the runtime type, so
    /// an answer read earlier is written back unchanged.
    /// </summary>
    public object Answer { get; set; }
    public string Label { get; set; }
    public int Order { get; set; }
    public string Type { get; set; }
}

public class SupportSchedule
{
    public string DisplaySupportType { get; set; }
    public string DisplayButtonText { get; set; }
    public string SupportType { get; set; }
    public string WeekdayHours { get; set; }
    public string WeekendHours { get; set; }
    public bool ButtonEnable { get; set; }
}

/// <summary>
/// Reuses CancellationFlow, so a flow returned by GetCancellationFlowQuestionsV2Async can be filled
/// in and sent back.
/// </summary>
public class SaveCancellationFlowRequest { public int SubscriptionId { get; set; } public CancellationFlow Flow { get; set; } }
/// <summary>
/// ActiveModemSubscriptionId is a long, as ActiveCamera.SubscriptionId is.
/// </summary>
public class GetCancellationConfirmationDetailsRequest { public long ActiveModemSubscriptionId { get; set; } public string CancellationReason { get; set; } }
/// <summary>
/// BodyText is null when the reply omits it.
/// </summary>
public class CancellationConfirmationDetailsResponse { public bool CanRemoveDevice { get; set; } public string BodyText { get; set; } }
