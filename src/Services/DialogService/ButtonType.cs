/*
 * Buttons a dialog reports as pressed, numbered from 1, so 0 names none of them.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

public enum ButtonType
{
    OK = 1,
    Yes = 2,
    No = 3
}
