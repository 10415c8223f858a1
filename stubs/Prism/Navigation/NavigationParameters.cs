// Stand-in for Prism.Navigation's NavigationParameters, INavigationAware and IDestructible
// (Prism.Forms 7.0 shapes).
using System.Collections;
using System.Collections.Generic;

namespace Prism.Navigation
{
    /// <summary>
    /// Only the empty constructor exists here, whereas Prism's NavigationParameters can also be
    /// built from a query string.
    /// </summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _entries = new Dictionary<string, object>();

        public void Add(string key, object value) => _entries[key] = value;

        public bool ContainsKey(string key) => _entries.ContainsKey(key);

        public T GetValue<T>(string key) => _entries.TryGetValue(key, out var value) ? (T)value : default(T);

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);

        void OnNavigatedTo(NavigationParameters parameters);

        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }
}
