/*
 * Raises dialog requests as events. Each ShowDialog overload fills a DialogEventArgs with message,
 * caption, button set, layout, and the captions and placement from DialogOptions, then hands it
 * and an optional callback to the Show subscriber. Overloads without options use
 * DialogOptions.Default. ShowDialogNeedPressedAsync turns this callback style into a task that
 * completes with the button the subscriber reports.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.DialogService
{
    public class DialogEventArgs : EventArgs
    {
        public DialogEventArgs(
            string message,
            string caption,
            MessageButton button,
            DialogOptions options,
            LayoutType style = LayoutType.Mobile)
        {
            Message = message;
            Caption = caption;
            Button = button;
            Style = style;
            // options is dereferenced here, so a null DialogOptions throws NullReferenceException.
            ButtonCaption = options.ButtonCaptions;
            ButtonsOnTop = options.ButtonsOnTop;
        }

        public string Message { get; private set; }

        public string Caption { get; private set; }

        public MessageButton Button { get; private set; }

        public string[] ButtonCaption { get; private set; }

        public bool ButtonsOnTop { get; private set; }

        public LayoutType Style { get; private set; }
    }

    public class DialogOptions
    {
        public string[] ButtonCaptions { get; private set; }
        public bool ButtonsOnTop { get; private set; }

        public DialogOptions(string[] buttonCaptions, bool buttonsOnTop = false)
        {
            ButtonCaptions = buttonCaptions;
            ButtonsOnTop = buttonsOnTop;
        }

        public static DialogOptions Default()
        {
            // No custom captions and buttons not on top; [] is an empty string array.
            return new DialogOptions([], false);
        }
    }

    public class DialogService : IDialogService
    {
        public event Action<DialogEventArgs, Func<ButtonType, Task>> Show;

        public void ShowInformationDialog(string message, string caption, LayoutType style = LayoutType.Mobile)
        {
            // The null here binds to the callback, so the subscriber has nothing to call back and
            // the caller never learns which button was pressed.
            ShowDialog(message, caption, MessageButton.OK, null, style);
        }

        public void ShowDialog(
            string message,
            string caption,
            MessageButton button,
            Func<ButtonType, Task> callback = null,
            LayoutType style = LayoutType.Mobile)
        {
            ShowDialog(message, caption, button, DialogOptions.Default(), callback, style);
        }

        public void ShowDialog(
            string message,
            string caption,
            MessageButton button,
            DialogOptions options,
            Func<ButtonType, Task> callback = null,
            LayoutType style = LayoutType.Mobile)
        {
            Show?.Invoke(new DialogEventArgs(message, caption, button, options, style), callback);
        }

        public Task<ButtonType> ShowDialogNeedPressedAsync(string message, string caption, MessageButton button)
        {
            return ShowDialogNeedPressedAsync(message, caption, button, DialogOptions.Default());
        }

        public Task<ButtonType> ShowDialogNeedPressedAsync(string message, string caption, MessageButton button, DialogOptions options)
        {
            // The task stays pending until the subscriber invokes the callback; if nothing is
            // subscribed to Show, it never completes.
            TaskCompletionSource<ButtonType> tcs = new();

            Show?.Invoke(
                new DialogEventArgs(message, caption, button, options, LayoutType.Mobile),
                async (ButtonType buttonType) =>
                {
                    // SetResult may run only once, so invoking the callback a second time throws
                    // InvalidOperationException.
                    tcs.SetResult(buttonType);
                    await Task.CompletedTask;
                });

            return tcs.Task;
        }
    }
}
