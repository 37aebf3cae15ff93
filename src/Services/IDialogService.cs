/*
 * A dialog contract with two styles. The ShowDialog overloads and ShowInformationDialog take an
 * optional callback. The ShowDialogNeedPressedAsync overloads return a task of the pressed
 * ButtonType. The Show event carries the dialog arguments together with the callback. Layout
 * defaults to Mobile.
 */
using ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public interface IDialogService
{
    event Action<DialogEventArgs, Func<ButtonType, Task>> Show;

    void ShowInformationDialog(string message, string caption, LayoutType style = LayoutType.Mobile);
    /// <summary>
    /// These return at once; the pressed button reaches the caller only through the callback.
    /// </summary>
    void ShowDialog(string message, string caption, MessageButton button, Func<ButtonType, Task> callback = null, LayoutType style = LayoutType.Mobile);
    /// <summary>
    /// Same as the overload above plus DialogOptions. A call with only message, caption and button
    /// binds to the overload without options.
    /// </summary>
    void ShowDialog(string message, string caption, MessageButton button, DialogOptions options, Func<ButtonType, Task>? callback = null, LayoutType style = LayoutType.Mobile);
    /// <summary>
    /// The awaitable form, whose returned task yields the button the user pressed.
    /// </summary>
    Task<ButtonType> ShowDialogNeedPressedAsync(string message, string caption, MessageButton button, DialogOptions options);
    Task<ButtonType> ShowDialogNeedPressedAsync(string message, string caption, MessageButton button);
}
