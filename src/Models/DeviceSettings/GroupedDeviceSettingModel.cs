/*
 * Holds device settings grouped for display and editing. A GroupedSettingModel owns a collection
 * of GroupedDeviceSettingModel entries, and each entry can carry option choices, schedules and
 * child settings. Value is the only property that raises PropertyChanged, so bound UI learns of
 * edits to it but not to any other property. The string SettingType code is mapped to
 * SettingTypeEnum on each read, and a group counts as a scheduler group when any of its settings
 * maps to Scheduler.
 */
using ELLEDEX.Blazor.Consumer.Site.OpenApiClients.CoreConsumerApi;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models.DeviceSettings
{
    public class GroupedDeviceSettingModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for Value. It has no initializer, so Value reads null until it is first
        /// set.
        /// </summary>
        private string _value;
        public int Id { get; set; }
        public string SettingText { get; set; }
        public string DisplaySettingText { get; set; }
        public string SettingShortText { get; set; }
        public string SettingType { get; set; }
        public string SettingArea { get; set; }
        public int? MinLimit { get; set; }
        public int? MaxLimit { get; set; }
        /// <summary>
        /// RequiredAttribute fails validation on null, empty or whitespace-only text.
        /// </summary>
        [Required(ErrorMessage = "Required")]
        public string Value
        {
            get { return _value; }
            set
            {
                // Ordinal string comparison, so assigning the same text again raises no event; for
                // example "5" over "5" is silent, while null to "" fires.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(nameof(Value)); // Notify UI of change
                }
            }
        }
        public bool Displayable { get; set; }
        public bool Editable { get; set; }
        public DateTimeOffset? ModifiedOn { get; set; }
        public string? ToolTip { get; set; }
        public string? ToolTipTitle { get; set; }
        public int Order { get; set; }
        public bool IsModemSetting { get; set; }
        public int? ParentCameraSettingId { get; set; }
        public bool HasChildren { get; set; }
        public ICollection<GroupedDeviceSettingModel>? ShowDisabledChildren { get; set; }
        public bool DisplayOnSite { get; set; }
        public DateTimeOffset? UserUpdatedOn { get; set; }
        public DateTimeOffset? DeviceConfirmedOn { get; set; }
        public string? UserUpdatedSessionId { get; set; }
        public string? DeviceConfirmedSessionId { get; set; }
        public ICollection<GroupedDeviceSettingOptionModel>? Options { get; set; }
        public ICollection<ScheduleSettingModel>? Schedules { get; set; }

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string propertyName) { // Ensure the event is triggered
                                                                // Raise the PropertyChanged event
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Recomputed on each read: "3" gives NumberInput, while any other text, including null,
        /// "03" or " 3", falls to None.
        /// </summary>
        public SettingTypeEnum SettingTypeEnum => SettingType switch
        {
            "0" => SettingTypeEnum.Options,
            "1" => SettingTypeEnum.Bool,
            "2" => SettingTypeEnum.TextBox,
            "3" => SettingTypeEnum.NumberInput,
            "4" => SettingTypeEnum.Scheduler,
            _ => SettingTypeEnum.None,
        };
    }


    public class GroupedDeviceSettingOptionModel
    {
        public int Id { get; set; }
        public int CameraSettingId { get; set; }
        public string Value { get; set; }
        public string Text { get; set; }
        public string DisplayText { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// These hold GroupedDeviceSetting, a separate type from GroupedDeviceSettingModel, so
        /// items cannot be moved between the two without conversion.
        /// </summary>
        public ICollection<GroupedDeviceSetting>? ShowIfCameraSettings { get; set; }
        public ICollection<GroupedDeviceSetting>? SetIfCameraSettings { get; set; }
        public int? FilterCameraOptionId { get; set; }
        public int? GroupCameraOptionId { get; set; }
        public string? DisplayImageFileName { get; set; }
        public string? GroupName { get; set; }
    }

    public class GroupedSettingModel
    {
        public Guid Id { get; set; }
        public string Title { get; set; } = null!;
        public string Name { get; set; } = null!;
        public string? ToolTip { get; set; }
        public int Order { get; set; }
        public bool HasCustomPage { get; set; }
        public bool Disabled { get; set; }
        public ICollection<GroupedDeviceSettingModel> Settings { get; set; } = null!;
        /// <summary>
        /// An empty Settings gives false. If Settings is left at its null! default, Any throws
        /// ArgumentNullException.
        /// </summary>
        public bool IsSchedulerGroup => Settings.Any(s => s.SettingTypeEnum == SettingTypeEnum.Scheduler);
    }
}
