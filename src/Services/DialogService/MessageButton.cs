/*
 * Button sets a dialog can offer: a single OK, or Yes and No.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

public enum MessageButton
{
    OK,
    YesNo
}
