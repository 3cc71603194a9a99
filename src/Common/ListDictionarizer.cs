using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// Gives each distinct value a compact int index, starting from 1 (index 0 stays free for
    /// "no value"), and looks values and indexes up both ways.
    /// </summary>
    public class ListDictionarizer<T>
    {
        private readonly Dictionary<int, T> _values = new Dictionary<int, T>();
        private readonly Dictionary<T, int> _indexes = new Dictionary<T, int>();

        /// <summary>
        /// Gives an index to each value that has none yet.
        /// </summary>
        public void Add(IEnumerable<T> values)
        {
            foreach (var value in values)
            {
                if (!_indexes.ContainsKey(value))
                {
                    var index = _values.Count == 0 ? 1 : _values.Keys.Max() + 1;
                    _values[index] = value;
                    _indexes[value] = index;
                }
            }
        }

        /// <summary>
        /// Returns the value's index, or 0 when the value has none.
        /// </summary>
        public int GetIndex(T value)
        {
            int index;
            return _indexes.TryGetValue(value, out index) ? index : 0;
        }

        /// <summary>
        /// Returns the value of the index, or default(T) when the index is not used.
        /// </summary>
        public T GetValue(int index)
        {
            T value;
            return _values.TryGetValue(index, out value) ? value : default(T);
        }

        /// <summary>
        /// Replaces the map with the given index-value pairs, such as ones read from a file.
        /// </summary>
        public void Initialize(IEnumerable<KeyValuePair<int, T>> pairs)
        {
            _values.Clear();
            _indexes.Clear();
            foreach (var pair in pairs)
            {
                _values[pair.Key] = pair.Value;
                _indexes[pair.Value] = pair.Key;
            }
        }

        public IEnumerable<KeyValuePair<int, T>> GetKeyValuePairs()
        {
            return _values.OrderBy(p => p.Key).ToList();
        }
    }
}
