// Stands for the billing state of the payment provider (Zuora): unpaid unless a test sets it.
namespace ELLEDEX.Blazor.Consumer.Site.Stubs.Backend;

public static class Billing
{
    // False: the payment page and every charging operation answer unpaid. Only a test's own call sets it.
    public static volatile bool Paid;
}
