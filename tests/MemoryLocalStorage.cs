// The browser's localStorage for tests: values kept as JSON text, as Blazored.LocalStorage keeps them.
using System.Text.Json;
using Blazored.LocalStorage;

namespace ELLEDEX.Blazor.Consumer.Site.Tests;

/// <summary>
/// Implements ILocalStorageService over a plain dictionary so tests can seed and inspect raw
/// entries through Items. Every call finishes synchronously and ignores its cancellation token.
/// </summary>
public sealed class MemoryLocalStorage : ILocalStorageService
{
    /// <summary>
    /// Values are held as JSON text, so a string seeded directly must carry its own quotes, e.g.
    /// "\"E3000B111111111\"".
    /// </summary>
    public Dictionary<string, string> Items { get; } = new();

    public event EventHandler<ChangingEventArgs>? Changing;
    public event EventHandler<ChangedEventArgs>? Changed;

    public ValueTask ClearAsync(CancellationToken cancellationToken = default) { Items.Clear(); return default; }

    /// <summary>
    /// A missing key gives default(T) rather than an exception. Present text is parsed with the
    /// same web options that SetItemAsync writes with, so a value round-trips unchanged.
    /// </summary>
    public ValueTask<T?> GetItemAsync<T>(string key, CancellationToken cancellationToken = default) =>
        ValueTask.FromResult(Items.TryGetValue(key, out var json) ? JsonSerializer.Deserialize<T>(json, JsonSerializerOptions.Web) : default);

    /// <summary>
    /// Returns the stored text unparsed, so a value saved by SetItemAsync comes back still
    /// JSON-quoted.
    /// </summary>
    public ValueTask<string?> GetItemAsStringAsync(string key, CancellationToken cancellationToken = default) =>
        ValueTask.FromResult(Items.GetValueOrDefault(key));

    public ValueTask<string?> KeyAsync(int index, CancellationToken cancellationToken = default) =>
        ValueTask.FromResult<string?>(Items.Keys.ElementAtOrDefault(index));

    public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken cancellationToken = default) =>
        ValueTask.FromResult<IEnumerable<string>>(Items.Keys.ToList());

    public ValueTask<bool> ContainKeyAsync(string key, CancellationToken cancellationToken = default) => ValueTask.FromResult(Items.ContainsKey(key));

    public ValueTask<int> LengthAsync(CancellationToken cancellationToken = default) => ValueTask.FromResult(Items.Count);

    public ValueTask RemoveItemAsync(string key, CancellationToken cancellationToken = default) { Items.Remove(key); return default; }

    public ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken cancellationToken = default)
    {
        foreach (var key in keys) Items.Remove(key);
        return default;
    }

    public ValueTask SetItemAsync<T>(string key, T data, CancellationToken cancellationToken = default)
    {
        // Overwrites any earlier value; true is stored as the text "true", which tests compare
        // against directly.
        Items[key] = JsonSerializer.Serialize(data, JsonSerializerOptions.Web);
        return default;
    }

    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken cancellationToken = default)
    {
        Items[key] = data;
        return default;
    }
}
