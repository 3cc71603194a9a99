using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// The public interface of a application cache provider.
    /// </summary>
    public interface ICacheProvider
    {
        #region string

        /// <summary>
        /// Gets the specified value with the specified key.
        /// </summary>
        /// <typeparam name="T">The type of the cache data</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        /// <returns>
        /// Returns <value>true</value> if a value with the specified key is in the cache. Returns <value>false</value> otherwise.
        /// </returns>
        bool Get<T>(string key, out T value, bool clone = true);

        /// <summary>
        /// Sets the specified value with the specified key.
        /// </summary>
        /// <typeparam name="T">The type of the cache data</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        void Set<T>(string key, T value, bool clone = true);

        /// <summary>
        /// Sets the specified value with the specified key and duration in seconds.
        /// </summary>
        /// <typeparam name="T">The type of the cache data</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="duration">Duration in seconds.</param>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        void Set<T>(string key, T value, int duration, bool clone = true);


        /// <summary>
        /// Clears the value from the cache identified by the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        void Clear(string key);

        /// <summary>
        /// Returns all the key-value pairs held in the cache.
        /// </summary>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        /// <returns>A key-value pair collection containing all known keys and corresponding values.</returns>
        IEnumerable<KeyValuePair<string, object>> GetAll(bool clone = true);

        #endregion

        #region Guid

        /// <summary>
        /// Gets the specified cached data by key.
        /// </summary>
        /// <typeparam name="T">The type of the cache data.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        /// <returns>
        ///   Returns <value>true</value> if a value with the specified key is in the cache. Returns <value>false</value> otherwise.
        /// </returns>
        bool Get<T>(Guid key, out T value, bool clone = true);

        /// <summary>
        /// Sets the specified cache data to the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        void Set<T>(Guid key, T value, bool clone = true);

        /// <summary>
        /// Sets the specified cache data to the specified key with the specified duration in seconds
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="duration">Duration in seconds.</param>
        /// <param name="clone">By default all cache data are cloned on put and get</param>
        void Set<T>(Guid key, T value, int duration, bool clone = true);

        /// <summary>
        /// Determines whether the specified key has data in the cache.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   Returns <value>true</value> if a value with the specified key is in the cache. Returns <value>false</value> otherwise.
        /// </returns>
        bool HasKey(Guid key);

        /// <summary>
        /// Determines whether the specified key has data in the cache.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>
        ///   Returns <value>true</value> if a value with the specified key is in the cache. Returns <value>false</value> otherwise.
        /// </returns>
        bool HasKey(string key);

        /// <summary>
        /// Clears the value from the cache identified by the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        void Clear(Guid key);        

        /// <summary>
        /// Clears all session with a Guid key from the cache
        /// </summary>
        void ClearAll();

        #endregion

        #region Object locking

        /// <summary>
        /// Create a Lock Object for a given Key. A lock object is generated only once! If an object is already generated the object is returned.
        /// For each Guid Key exists only one Lock Object
        /// </summary>
        /// <param name="id">Key</param>
        /// <returns>Lock objects</returns>
        object Lock(Guid id);

        /// <summary>
        /// Create a Lock Object for a given Key. A lock object is generated only once! If an object is already generated the object is returned.
        /// For each string Key exists only one Lock Object
        /// </summary>
        /// <param name="id">Key</param>
        /// <returns>Lock objects</returns>
        object Lock(string id);

      #endregion 
    }
}
