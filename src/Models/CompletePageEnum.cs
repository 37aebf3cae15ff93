/*
 * Flows that end on a completion page, implicitly numbered 0 to 3.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Models;

public enum CompletePageEnum
{
    DeviceActivation,
    ChangePlan,
    CancelPlan,
    BuyAdditionalMedia
}
