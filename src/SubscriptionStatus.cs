/// <summary>
/// Two subscription states numbered from 1, so 0 names neither of them.
/// </summary>
public enum SubscriptionStatus
{
    Active = 1,
    Canceled = 2
}
