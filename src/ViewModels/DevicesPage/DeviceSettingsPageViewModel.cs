/*
 * Backs a page that loads one device's grouped settings from the consumer API, lets the user edit
 * them and saves them back. The device id and MEID come from the page query string. Two decoded
 * modes, the media mode from setting "CCM" and the camera mode from setting "CTD", decide which of
 * the "photo", "video", "timelapse" and "scheduler" groups are disabled. These modes are set while
 * loading and again on each setting change. A form field change re-runs validation into IsValid,
 * and a successful save reloads everything.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Web;
using Mapster;
using ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings;
using ELLEDEX.Blazor.Consumer.Site.Client.Resources;
using ELLEDEX.Blazor.Consumer.Site.Client.Services;
using ELLEDEX.Blazor.Consumer.Site.Client.Shared;
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components.Forms;
using Newtonsoft.Json;

namespace ELLEDEX.Blazor.Consumer.Site.Client.ViewModels.DevicesPage;

public class DeviceSettingsPageViewModel : WebViewModel
{
	private readonly ICoreConsumerApiClient _consumerApiClient;

	private IStringLocalizer<App> _localizer { get; set; }

	private INotificationService _notificationService { get; set; }

	/// <summary>
	/// Set from the "CCM" value in SetConditionalDisplays, and read by
	/// SwapPhotoOrVideoGroupDisplays to enable or disable the photo and video groups.
	/// </summary>
	private MediaMode _mediaMode;

	/// <summary>
	/// Set from the "CTD" value, or defaulted in InitMotionDetect, and read by
	/// SwapTimelapseSchedulerGroupDisplays.
	/// </summary>
	private CameraMode _cameraMode;

	/// <summary>
	/// Once true, InitMotionDetect does nothing on any later load of this instance, including the
	/// reload after a save.
	/// </summary>
	private bool _captureModeFoundDuringInitialization = false;
	public EditForm DeviceSettingsForm;

	private string? _deviceName { get; set; }
	public ICollection<GroupedSettingModel> GroupedSettings
	{
		get => _groupedSettings;
		set
		{
			_groupedSettings = value;
			OnPropertyChanged();
		}
	}
	public bool IsDeviceValid { get; protected set; }

	public string? DeviceName
	{
		get => _deviceName;
		set
		{
			_deviceName = value;
			OnPropertyChanged();
		}
	}

	private string? _meid { get; set; }

	public string? Meid
	{
		get => _meid;
		set
		{
			_meid = value;
			OnPropertyChanged();
		}
	}

	private bool _isValid = false;

	public EditContext _editContext;

	private int _deviceId;

	private int? _modemId;

	public bool IsValid
	{

		get => _isValid;
		set
		{
			_isValid = value;
			OnPropertyChanged();
		}

	}

	private ICollection<GroupedSettingModel> _groupedSettings { get; set; } = [];

	public DeviceSettingsPageViewModel(IProgressService progressService,
		INavigationManager navigationManager,
		ICoreConsumerApiClient coreConsumerApiClient,
		IDialogService dialogService,
		IStringLocalizer<App> localizer,
		INotificationService notificationService,
		IBrowserHelper browserHelper,
		IComponentDialogService componentDialogService) : base(progressService, navigationManager, browserHelper)
	{
		isBackButtonHidden = false;
		_consumerApiClient = coreConsumerApiClient;
		_localizer = localizer;
		_notificationService = notificationService;
	}

	public override bool HandleCustomBack()
	{
		// The replace flag swaps out the current history entry instead of adding a new one.
		_navigationManager.NavigateTo("/dashboard", forceLoad: false, replace: true);

		return true;
	}

	public override async Task OnInitializedAsync()
	{
		// Data is loaded before SetEditContext, which returns early while the form reference is
		// still null.
		await RetrieveDataAsync();

		await base.OnInitializedAsync();
		SetEditContext();
	}

	public async Task RetrieveDataAsync()
	{
		var uri = new Uri(_navigationManager.Uri);
		NameValueCollection queryParameters = HttpUtility.ParseQueryString(uri.Query);

		string? deviceIdParam = queryParameters["deviceid"];
		string? meidParam = queryParameters["meid"];

		// A missing deviceid or meid, or a non-numeric deviceid, stops the load before any API
		// call, so GroupedSettings keeps its previous value.
		if (string.IsNullOrEmpty(deviceIdParam) ||
			string.IsNullOrEmpty(meidParam) ||
			int.TryParse(deviceIdParam, out _deviceId) == false)
		{
			IsDeviceValid = false;
			_notificationService.ShowError(_localizer["GenericErrorMessage"]);
			return;
		}

		IsDeviceValid = true;

		Meid = meidParam;

		var deviceSettingsResponse = await _consumerApiClient.GetGroupedSettingsAsync(_deviceId);

		var singleDeviceResponse = await _consumerApiClient.GetSingleDeviceAsync(_deviceId);

		if (singleDeviceResponse?.Device != null)
		{
			// If the device has no ModemId, _modemId stays null, and HandleFormSubmit then sends
			// 0.
			_modemId = singleDeviceResponse?.Device?.ModemId;
		}

		// Drops groups that are disabled, named "feedOnDemand" or "smartCapture", or that have no
		// setting both Displayable and DisplayOnSite. The remaining groups are sorted by Order.
		// The settings inside each group are filtered afterwards in InitInternalSettings.
		var filteredAndOrderedGroups = deviceSettingsResponse.GroupedSettings
			.Adapt<List<GroupedSettingModel>>()
			.Where(x => x.Name != "feedOnDemand" &&
						x.Name != "smartCapture" &&
						x.Disabled == false &&
						x.Settings.Any(y => y.Displayable && y.DisplayOnSite) == true)
			.OrderBy(x => x.Order)
			.ToList();

		InitInternalSettings(filteredAndOrderedGroups);

		// Assigned only after initialisation, because both Swap methods look groups up through
		// GroupedSettings.
		GroupedSettings = filteredAndOrderedGroups;

		SwapPhotoOrVideoGroupDisplays();
		SwapTimelapseSchedulerGroupDisplays();
	}

	public void OnSettingChanged(GroupedDeviceSettingModel updatedSetting)
	{
		// Re-decodes the mode only when the changed setting is "CCM" or "CTD", then re-applies
		// both group visibilities.
		SetConditionalDisplays(updatedSetting);
		SwapPhotoOrVideoGroupDisplays();
		SwapTimelapseSchedulerGroupDisplays();
	}

	public void OnScheduleSettingChanged()
	{
		CheckFormValidation();
	}

	public async Task HandleFormSubmit()
	{
		// Cleared before saving. A field change sets it again through validation. After an
		// exception it is restored to true, but after a reported failure it stays false.
		IsValid = false;

		var groupedSettings = GroupedSettings.Adapt<List<OpenApiClients.CoreConsumerApi.GroupedSettings>>();

		var request = new SaveDeviceSettingsRequest
		{
			CameraId = _deviceId,
			ModemId = _modemId ?? 0,
			Settings = groupedSettings
		};

		try
		{
			var result = await _consumerApiClient.SaveDeviceSettingsAsync(request);

			if (result.SettingsSaved)
			{
				_notificationService.ShowOperationSuccessful(_localizer["DeviceSettingsSavedSuccessfully"]);
				// On success the settings are reloaded from the server and the field-change
				// handler is reattached.
				await RetrieveDataAsync();
				SetEditContext();
			}
			else
			{
				_notificationService.ShowError(_localizer["DeviceSettingsSavedError"]);
			}
		}
		catch
		{
			_notificationService.ShowError(_localizer["DeviceSettingsSavedError"]);
			IsValid = true;
		}
		finally
		{
			await Task.CompletedTask;
		}
	}

	private void InitInternalSettings(List<GroupedSettingModel> filteredAndOrderedGroups)
	{
		foreach (var group in filteredAndOrderedGroups)
		{
			// Keeps only settings that are displayable on site, in their Order, before any setting
			// is inspected below.
			group.Settings = group.Settings.Where(x => x.Displayable && x.DisplayOnSite)
				.OrderBy(x => x.Order)
				.ToList();

			SetDeviceName(group);

			InitMediaMode(group);

			InitMotionDetect(group);

			InitScheduler(group);

			InitBoolSettingsMode(group);
		}
	}

	private static void InitBoolSettingsMode(GroupedSettingModel settingsGroup)
	{
		foreach (var setting in settingsGroup.Settings)
		{
			if (setting.SettingTypeEnum == SettingTypeEnum.Bool)
			{
				var lowerCaseValue = setting.Value.ToLower();

				// The match is by substring, so "True" or "1" becomes "true". Because Contains("")
				// is true for every string, any value without "t" or "1" becomes "false".
				if (lowerCaseValue.Contains("t") || lowerCaseValue.Contains("1") || lowerCaseValue.Contains("true"))
				{
					setting.Value = "true";
				}
				else if (lowerCaseValue.Contains("f") || lowerCaseValue.Contains("0") || lowerCaseValue.Contains("false") || lowerCaseValue.Contains(""))
				{
					setting.Value = "false";
				}
			}
		}
	}

	private void InitMediaMode(GroupedSettingModel settingsGroup)
	{
		var captureModeFound = settingsGroup.Settings.FirstOrDefault(x => x.SettingShortText == "CCM");

		if (captureModeFound != null)
		{
			SetConditionalDisplays(captureModeFound);
		}
	}

	private void InitScheduler(GroupedSettingModel settingsGroup)
	{
		var scheduleModesFound = settingsGroup.Settings.Where(x => x.SettingTypeEnum == SettingTypeEnum.Scheduler);

		// A null or empty scheduler value leaves its Schedules untouched. Otherwise the JSON is
		// deserialised, and only schedules whose IsDefault() is false are kept.
		if (scheduleModesFound.Count() > 0)
		{
			foreach (var scheduleModeSetting in scheduleModesFound)
			{
				if (string.IsNullOrEmpty(scheduleModeSetting.Value) == false)
				{
					var schedulerObject = JsonConvert.DeserializeObject<SchedulerModel>(scheduleModeSetting.Value);
					scheduleModeSetting.Schedules = schedulerObject.Schedules
						.Where(s => s.IsDefault() == false)
						.ToList();
				}
			}
		}
	}

	private void SetDeviceName(GroupedSettingModel settingsGroup)
	{
		// The name is taken from the first "CNM" or "DNM" setting in group order. It is only set
		// while DeviceName is empty, so a reload keeps the earlier name.
		if (string.IsNullOrEmpty(DeviceName))
		{
			var deviceName = settingsGroup.Settings.FirstOrDefault(x => x.SettingShortText == "CNM" || x.SettingShortText == "DNM");

			if (deviceName != null)
			{
				DeviceName = deviceName.Value;
			}
		}
	}

	private void InitMotionDetect(GroupedSettingModel settingsGroup)
	{
		if (_captureModeFoundDuringInitialization == false)
		{
			// Each group checked before a "CTD" setting is found sets the camera mode to
			// MotionDetection. If no group has "CTD", that stays the result. The first "CTD" found
			// decodes the real mode.
			var motionFound = settingsGroup.Settings.FirstOrDefault(x => x.SettingShortText == "CTD");

			if (motionFound != null)
			{
				SetConditionalDisplays(motionFound);
				_captureModeFoundDuringInitialization = true;
			}
			else
			{
				_cameraMode = CameraMode.MotionDetection;
			}
		}
	}

	private void SetConditionalDisplays(GroupedDeviceSettingModel setting)
	{
		if (setting.SettingShortText == "CCM")
		{
			switch (setting.Value)
			{
				case "S":
					_mediaMode = MediaMode.Photo;
					break;
				case "V":
					_mediaMode = MediaMode.Video;
					break;
				case "B":
					_mediaMode = MediaMode.Both;
					break;
				default:
					_mediaMode = MediaMode.None;
					break;
			}
		}
		else if (setting.SettingShortText == "CTD")
		{
			switch (setting.Value)
			{
				case "T":
					_cameraMode = CameraMode.Timelapse;
					break;
				case "M":
					_cameraMode = CameraMode.MotionDetection;
					break;
				case "H":
					_cameraMode = CameraMode.Both;
					break;
				// "S" is treated the same as "M".
				case "S":
					_cameraMode = CameraMode.MotionDetection;
					break;
				default:
					_cameraMode = CameraMode.None;
					break;
			}
		}
	}

	private void SwapPhotoOrVideoGroupDisplays()
	{
		var videoGroup = GroupedSettings.FirstOrDefault((x) => x.Name == "video");
		if (videoGroup != null)
		{
			// Video is shown only for MediaMode.Video, so "B" (Both) shows the photo group and
			// hides the video group.
			videoGroup.Disabled = _mediaMode != MediaMode.Video;
		}

		var photoGroup = GroupedSettings.FirstOrDefault((x) => x.Name == "photo");
		if (photoGroup != null)
		{
			photoGroup.Disabled = _mediaMode != MediaMode.Photo && _mediaMode != MediaMode.Both;
		}
	}

	private void SwapTimelapseSchedulerGroupDisplays()
	{
		var timelapseGroup = GroupedSettings.FirstOrDefault((x) => x.Name == "timelapse");
		if (timelapseGroup != null)
		{
			// For example, "CTD" = "H" gives CameraMode.Both, which shows the timelapse group and
			// hides the scheduler group, since the scheduler group is shown only for
			// MotionDetection.
			timelapseGroup.Disabled = _cameraMode != CameraMode.Timelapse && _cameraMode != CameraMode.Both;
		}

		var schedulerGroup = GroupedSettings.FirstOrDefault((x) => x.Name == "scheduler");
		if (schedulerGroup != null)
		{
			schedulerGroup.Disabled = _cameraMode != CameraMode.MotionDetection;
		}
	}

	private void CheckFormValidation()
	{
		var areFieldsValid = AreAllFieldsValid(DeviceSettingsForm?.EditContext);
		IsValid = areFieldsValid;
	}

	private bool AreAllFieldsValid(EditContext editContext)
	{
		// Treats the form model as the group collection and returns false at the first setting
		// whose Value field is invalid. An empty collection counts as valid.
		foreach (var group in editContext.Model as ICollection<GroupedSettingModel>)
		{
			foreach (var setting in group.Settings)
			{
				var fieldIdentifier = new FieldIdentifier(setting, nameof(GroupedDeviceSettingModel.Value));

				if (editContext?.IsValid(fieldIdentifier) == false)
				{
					return false;
				}
			}
		}

		return true;
	}

	private void SetEditContext()
	{
		_editContext = DeviceSettingsForm?.EditContext;

		if (_editContext == null)
		{
			return;
		}

		// Removing the handler before adding it keeps exactly one subscription when this runs
		// again after each save.
		_editContext.OnFieldChanged -= EditContext_OnFieldChanged;
		_editContext.OnFieldChanged += EditContext_OnFieldChanged;
	}

	private void EditContext_OnFieldChanged(object? sender, FieldChangedEventArgs e)
	{
		CheckFormValidation();
	}
}
