/*
 * Dialog layout choice, where Mobile is 0 and so is the default value.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

public enum LayoutType
{
    Mobile = 0,
    Web = 1,
}
