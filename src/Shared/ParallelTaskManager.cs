/*
 * Runs an async callback for each item on the thread pool with at most maxDegreeOfParallelism
 * callbacks in flight. It can optionally pause delay milliseconds between starts. A callback's
 * cancellation is swallowed, and any other exception is written to the console instead of being
 * propagated.
 */
namespace ELLEDEX.Blazor.Consumer.Site.Client.Shared;

public class ParallelTaskManager
{
    private readonly int _maxDegreeOfParallelism;

    public ParallelTaskManager(int maxDegreeOfParallelism)
    {
        _maxDegreeOfParallelism = maxDegreeOfParallelism;
    }

    public async Task AddTasksToRunAsync<T>(IEnumerable<T> items, Func<T, Task> taskToRun, CancellationToken cancellationToken, int delay = 0)
    {
        var tasks = new List<Task>();
        foreach (var item in items)
        {
            // Cancellation stops new starts, but the loop still waits at WhenAll for the callbacks
            // already running.
            if (cancellationToken.IsCancellationRequested)
            {
                break;
            }
            tasks.Add(Task.Run(async () =>
            {
                try
                {
                    await taskToRun(item);
                }
                catch (OperationCanceledException)
                {
                    //// do nothing
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Task for item {item} threw an exception: {ex}");
                }
            }, cancellationToken));

            // Add delay between tasks
            if (delay > 0)
            {
                try
                {
                    await Task.Delay(delay, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
            }

            // If we've reached the maximum degree of parallelism, wait for one of the tasks to complete
            if (tasks.Count >= _maxDegreeOfParallelism)
            {
                // Example with a limit of 3: after the third start, the loop waits until one
                // callback finishes and drops it from the list, so the fourth item starts only
                // then.
                var completedTask = await Task.WhenAny(tasks);
                tasks.Remove(completedTask);
            }
        }

        // Wait for any remaining tasks to complete
        await Task.WhenAll(tasks);
    }
}
