/*
 * Keeps arbitrary values in a thread-safe store keyed by string and raises OnChange with the key
 * after every SetData, even when the value is unchanged. Handlers run one call at a time under a
 * lock.
 */
using System.Collections.Concurrent;

namespace ELLEDEX.Blazor.Consumer.Site.Client.Services.Gallery
{
    public class GalleryStateService : IGalleryStateService
    {
        public event Action<string>? OnChange;

        private readonly ConcurrentDictionary<string, object> _dataStore = new();
        private readonly object _stateChangeLock = new();

        public void SetData<T>(string key, T value)
        {
            _dataStore[key] = value!;
            NotifyStateChanged(key);
        }

        public T? GetData<T>(string key)
        {
            // A missing key, a stored null and a value of another type all return default: storing
            // 5 and then calling GetData<string> yields null.
            if (_dataStore.TryGetValue(key, out var value) && value is T typedValue)
            {
                return typedValue;
            }

            return default;
        }

        private void NotifyStateChanged(string key)
        {
            lock (_stateChangeLock)
            {
                OnChange?.Invoke(key);
            }
        }
    }
}
