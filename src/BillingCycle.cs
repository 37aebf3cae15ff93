/// <summary>
/// Lists the two billing periods, numbered from 1: Annually is 1 and Monthly is 2.
/// </summary>
public enum BillingCycle
{
    Annually = 1,
    Monthly = 2
}
