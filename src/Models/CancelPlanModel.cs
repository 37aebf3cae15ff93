/*
 * Pairs a cancellation flow with its support schedules. BodyText is a MarkupString, so Blazor
 * renders it as raw HTML rather than escaped text.
 */
using Microsoft.AspNetCore.Components;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public class CancelPlanModel
{
	public CancellationFlowModel CancellationFlow { get; set; } = new();
	public List<SupportScheduleModel> SupportSchedules { get; set; } = new();
}

public class CancellationConfirmationDetailsModel
{
	public bool CanRemoveDevice { get; set; }
	public MarkupString BodyText { get; set; }
}
