/// <summary>
/// Input kinds for a setting, where None is -1, so the default value 0 means Options.
/// </summary>
public enum SettingTypeEnum
{
    None = -1,
    Options = 0,
    Bool = 1,
    TextBox = 2,
    NumberInput = 3,
    Scheduler = 4
}
