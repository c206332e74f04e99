// CacheFactory.cs
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Cache
{
    /// <summary>
    /// Registry-based cache for id -> entity pairs used across loader classes
    /// </summary>
    public class CacheFactory
    {
        private static readonly CacheFactory Instance = new CacheFactory();

        // key -> (original collection, concurrent dictionary id -> object)
        private readonly ConcurrentDictionary<string, Tuple<IEnumerable<object>, ConcurrentDictionary<int, object>>> registry =
            new ConcurrentDictionary<string, Tuple<IEnumerable<object>, ConcurrentDictionary<int, object>>>();

        // private background task used to refresh cache snapshots
        private Task task;

        private CacheFactory()
        {
        }

        /// <summary>
        /// Registers the collection only the first time a key is seen, so a later Add with the same
        /// key keeps the first collection. The returned delegate captures only the key and looks it
        /// up on every call, so after Invalidation it throws KeyNotFoundException until the key is
        /// added again.
        /// </summary>
        public static Func<int, T> Add<T>(string key, IEnumerable<T> collection) where T : class, ICache
        {
            if (!Instance.registry.ContainsKey(key))
            {
                Instance.registry.TryAdd(key, new Tuple<IEnumerable<object>, ConcurrentDictionary<int, object>>(
                    collection, new ConcurrentDictionary<int, object>()));
            }

            return id => Instance.Get<T>(key, id);
        }

        /// <summary>
        /// Re-create cached entries from all stored collections.
        /// This is done in background and refills the cache when done.
        /// </summary>
        public static Task UpdateCache()
        {
            // The null-coalescing assignment under the lock makes concurrent callers share the
            // refresh already running, instead of each starting its own.
            lock (Instance) return Instance.task ??= Task.Run(() =>
                {
                    // snapshot all collections by Id
                    return Instance.registry.ToDictionary<
                        KeyValuePair<string, Tuple<IEnumerable<object>, ConcurrentDictionary<int, object>>>, string,
                        Dictionary<int, object>>(item => item.Key,
                        item =>
                        {
                            (IEnumerable<object> collection, ConcurrentDictionary<int, object> _) = item.Value;
                            // Each snapshot is keyed by ICache.Id, so two items with the same Id
                            // make ToDictionary throw and fault the snapshot task.
                            return collection.ToDictionary(i => ((ICache)i).Id);
                        });
                })
                .ContinueWith(item =>
                {
                    // The caches are emptied before the refill so that ids no longer in a
                    // collection drop out; until the refill ends, lookups miss and rescan the
                    // collection.
                    foreach (var entry in Instance.registry.Values)
                    {
                        entry.Item2.Clear();
                    }

                    foreach (var (key, collection) in item.Result)
                    {
                        foreach (var (id, value) in collection)
                        {
                            Instance.registry[key].Item2[id] = value;
                        }
                    }
                })
                .ContinueWith(item =>
                {
                    // The task is cleared before rethrowing, so the next UpdateCache starts a new
                    // refresh even when this one failed.
                    lock (Instance) Instance.task = null;
                    // Rethrows any error from the earlier stages, so the task returned to callers
                    // faults instead of completing quietly.
                    item.GetAwaiter().GetResult();
                });
        }

        /// <summary>
        /// Drops every registration along with its cached pairs; delegates from Add fail until
        /// their key is registered again.
        /// </summary>
        public static void Invalidation()
        {
            Instance.registry.Clear();
        }

        private T Get<T>(string key, int id) where T : ICache
        {
            (IEnumerable<object> collection, ConcurrentDictionary<int, object> pairs) = registry[key];

            // On a miss, the first item with a matching Id is stored, or null when none matches,
            // so the same id is not scanned for again.
            if (!pairs.ContainsKey(id))
            {
                // cache miss: scan collection (linear) and cache result (including null)
                pairs.TryAdd(id, collection.FirstOrDefault(item => ((T)item).Id == id));
            }

            // A cached null means the id was absent from the collection when it was first looked
            // up, and it is logged on every later lookup.
            if (pairs.TryGetValue(id, out var value) && value == null)
            {
                DebugHelper.Dumper($"Key = {key}, Id = {id} is null. Check it!");
            }

            // The returned object comes from a fresh scan of the collection, not from the pairs
            // dictionary, so the cache only decides whether the warning above is logged.
            return (T)collection.FirstOrDefault(item => ((T)item).Id == id);
        }
    }
}
