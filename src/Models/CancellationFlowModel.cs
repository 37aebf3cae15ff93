/*
 * Models a cancellation flow as a tree. The flow holds initial headings and two outcome flags,
 * each section holds its own headings and icon, and each section holds questions with an Order
 * value. Strings and lists start empty, so views can bind to them without null checks.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public class CancellationFlowModel
{
	public string Id { get; set; } = string.Empty;
	public bool DidCancelSubscription { get; set; }
    public string InitialDisplayName { get; set; } = string.Empty;
	public string InitialListTitle { get; set; } = string.Empty;
    public string InitialSubTitle { get; set; } = string.Empty;
    public string InitialTitle { get; set; } = string.Empty;
	public List<CancellationFlowModelSectionModel> Sections { get; set; } = new();
	public bool DidRemoveSubscription { get; set; }
}

public class CancellationFlowModelSectionModel
{
	public string DisplayName { get; set; } = string.Empty;
	public string IconSource { get; set; } = string.Empty;
	public string Title { get; set; } = string.Empty;
	public string SubTitle { get; set; } = string.Empty;
	public string ListTitle { get; set; } = string.Empty;
	public List<CancellationQuestionsModel> Questions { get; set; } = new();
}

public class CancellationQuestionsModel
{
	/// <summary>
	/// Typed as object and null by default, so readers must cast it and handle null.
	/// </summary>
	public object? Answer { get; set; }
	public string Label { get; set; } = string.Empty;
	public int Order { get; set; }
	public string Type { get; set; } = string.Empty;
}
