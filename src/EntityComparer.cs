/*
 * Treats two entities as equal when their Id values are equal, so set operations match by identity
 * alone.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {
    public class EntityComparer<T> : IEqualityComparer<T> where T : Entity
    {
        public bool Equals(T x, T y)
        {
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(T obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
