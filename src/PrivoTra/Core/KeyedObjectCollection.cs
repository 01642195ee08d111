/*
 * Base for collections whose items are looked up by a key that subclasses derive through
 * GetItemKey. A lookup scans AllItems and, once a ninth item is reached, builds a key-to-item
 * dictionary that later lookups reuse. Inserting or removing items, or calling MarkChangeKey after
 * an item's key changes, drops that dictionary so the next lookup rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PrivoTra.Core.Properties;

namespace PrivoTra.Core {
    public abstract class KeyedObjectCollection<TKey, TValue> : ObjectCollection<TValue>
        where TKey : IEquatable<TKey>
        where TValue : class {
        private const int optimalSize = 8;
        private Dictionary<TKey, TValue> map;

        protected KeyedObjectCollection() {
        }

        protected abstract TKey GetItemKey(TValue item);

        /// <summary>
        /// Must be called whenever an item's key changes, because a built map answers lookups
        /// without rescanning.
        /// </summary>
        public virtual void MarkChangeKey() {
            map = null;
        }

        protected override void OnInserted(int index, TValue item) {
            MarkChangeKey();
        }

        protected override void OnDeleting(int index, TValue item) {
            MarkChangeKey();
        }

        public bool Contains(TKey key) {
            return GetValue(key, false) != null;
        }

        public TValue this[TKey key] {
            get { return GetValue(key, true); }
        }

        /// <summary>
        /// With a map, a miss goes straight to the not-found result. Without one, a match among the
        /// first eight items returns at once, leaving no map; a later match lets the scan finish
        /// building the map first. For example, with 20 items, the key of item 15 builds the full
        /// map, and the key of item 3 returns after three comparisons.
        /// </summary>
        public TValue GetValue(TKey key, bool throwError) {
            if (map != null) {
                TValue value;
                if (map.TryGetValue(key, out value))
                    return value;
            }
            else {
                var keys = new TKey[optimalSize];
                var values = new TValue[optimalSize];
                int count = 0;
                TValue found = default(TValue);
                bool isFound = false;
                foreach (var item in AllItems) {
                    var itemKey = GetItemKey(item);
                    if (key.Equals(itemKey)) {
                        if (count < optimalSize)
                            return item;
                        if (!isFound)
                            found = item;
                        isFound = true;
                    }
                    if (count > optimalSize) {
                        if (!map.ContainsKey(itemKey))
                            map[itemKey] = item;
                    }
                    else if (count < optimalSize) {
                        keys[count] = itemKey;
                        values[count++] = item;
                    }
                    else {
                        count++;
                        map = new Dictionary<TKey, TValue>();
                        // Copying in reverse lets the earliest of the first eight win when their
                        // keys repeat.
                        for (int i = optimalSize - 1; i >= 0; i--)
                            map[keys[i]] = values[i];
                        if (!map.ContainsKey(itemKey))
                            map[itemKey] = item;
                    }
                }
                if (isFound)
                    return found;
            }
            // Contains passes false and reads null as not found, which the class constraint on
            // TValue allows.
            if (throwError)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Resources.ExKeyedObjectNotFound, key));
            return default(TValue);
        }

        protected virtual IEnumerable<TValue> AllItems {
            get { return this; }
        }
    }
}
