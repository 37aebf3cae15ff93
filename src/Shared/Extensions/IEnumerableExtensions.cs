/*
 * Splits a sequence lazily into consecutive chunks of size items, using a new array for each full
 * chunk. Leftover items form a shorter last chunk, e.g. 7 items with size 3 give chunks of 3, 3
 * and 1.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared.Extensions;

public static class IEnumerableExtensions
{
    public static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> source, int size)
    {
        T[]? bucket = null;
        var count = 0;

        foreach (var item in source)
        {
            if (bucket == null)
                bucket = new T[size];

            bucket[count++] = item;

            if (count != size)
                continue;

            yield return bucket;

            bucket = null;
            count = 0;
        }

        // Return the last bucket with all remaining elements
        if (bucket != null && count > 0)
            yield return bucket.Take(count);
    }
}
