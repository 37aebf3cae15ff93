/*
 * Pairs a caption with an async callback, the form in which notification messages carry their
 * action buttons.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Services;

public class ActionButton
{
    public string Caption { get; set; }
    public Func<Task> Action { get; set; }

    public ActionButton(string buttonName, Func<Task> buttonAction)
    {
        Caption = buttonName;
        Action = buttonAction;
    }
}
