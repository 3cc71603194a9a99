/*
 * Wraps a nullable value type so that it satisfies IComparable, letting DiffProperty compare
 * nullable values through the same CompareTo path it uses for other values. A null sorts before
 * any value, and two nulls compare as equal. ToString writes Property.NullAsString for null and
 * uses Property.ValueAsString otherwise, so DateTime values get the audit time format.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container for a value that provide a comparing function CompareTo.
    /// </summary>
    [Serializable]
    public struct NullableComparable<TType> : IComparable<NullableComparable<TType>>, IComparable
        where TType: struct, IComparable
    {
        public NullableComparable(TType? value) : this()
        {
            Value = value;
        }

        public TType? Value
        {
            get;
            private set;
        }



        public static explicit operator TType? (NullableComparable<TType> value)
        {
            return value.Value;
        }

        public static implicit operator NullableComparable<TType>(TType? value)
        {
            return new NullableComparable<TType>(value);
        }



        public override string ToString()
        {
            return !Value.HasValue ? Property.NullAsString : Property.ValueAsString(Value.Value);
        }



        public int CompareTo(NullableComparable<TType> other)
        {
            if (Value.HasValue && other.Value.HasValue)
            {
                // When both values are present, the wrapped type's own CompareTo decides; for
                // example, 3 against 5 gives a negative result.
                return Value.Value.CompareTo(other.Value.Value);
            }
            else if (Value.HasValue && !other.Value.HasValue)
            {
                return 1;
            }
            else if (!Value.HasValue && other.Value.HasValue)
            {
                return -1;
            }
            return 0;
        }

        public int CompareTo(object obj)
        {
            // A null argument or one of another type is treated as an empty wrapper, so a present
            // value compares as 1 against it.
            return this.CompareTo(obj is NullableComparable<TType> ? (NullableComparable<TType>)obj : new NullableComparable<TType>(null));
        }
    }
}
