/*
 * An unordered set backed by a dictionary whose values are always 0. Enumeration and ToArray
 * follow the dictionary's key order, and the constructor takes each value once however often it
 * repeats.
 */
using System.Collections.Generic;
using System.Collections;

namespace PrivoTra.Core {
    public class SetOf<TValue> : IEnumerable<TValue> {
        readonly Dictionary<TValue, int> dictionary = new Dictionary<TValue, int>();

        public SetOf() {
        }

        public SetOf(IEnumerable<TValue> en) {
            foreach (var t in en)
                dictionary[t] = 0;
        }

        public void Clear() {
            dictionary.Clear();
        }

        /// <summary>
        /// Adding a value already present leaves Count unchanged instead of throwing. A null value
        /// makes the dictionary throw ArgumentNullException.
        /// </summary>
        public void Add(TValue value) {
            dictionary[value] = 0;
        }

        public bool Remove(TValue value) {
            return dictionary.Remove(value);
        }

        public bool Contains(TValue value) {
            return dictionary.ContainsKey(value);
        }

        public int Count {
            get {
                return dictionary.Count;
            }
        }

        public IEnumerator<TValue> GetEnumerator() {
			return dictionary.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
        }

        public TValue[] ToArray() {
            var ary = new TValue[Count];
            dictionary.Keys.CopyTo(ary, 0);
            return ary;
        }
    }
}
