/*
 * Wraps a byte array so that two arrays can be ordered and tested for equality through
 * IComparable. CompareTo returns 0 only for equal content or for two null arrays. The implicit
 * conversion lets a byte[] be passed wherever the wrapper is expected, and ToString renders the
 * bytes as dash-separated hex through BitConverter.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Container for byte array so they could show a value as a result of CompareTo to determine the equality.
    /// </summary>
    [Serializable]
    public class ComparableBytes : IComparable<ComparableBytes>, IComparable
    {
        public ComparableBytes(byte[] value)
        {
            Value = value;
        }

        public byte[] Value
        {
            get;
            private set;
        }



        public static explicit operator byte[] (ComparableBytes value)
        {
            return value.Value;
        }

        public static implicit operator ComparableBytes(byte[] value)
        {
            return new ComparableBytes(value);
        }



        public override string ToString()
        {
            return Value == null ? "null" : BitConverter.ToString(Value);
        }



        public int CompareTo(ComparableBytes other)
        {
            // Length decides first, so a shorter array sorts before a longer one whatever its
            // bytes: {9} compared with {0,0} gives -1.
            if ((Value != null) && (other.Value != null))
            {
                if (Value.Length < other.Value.Length)
                {
                    return -1;
                }
                
                if (Value.Length > other.Value.Length)
                {
                    return 1;
                }
                
                for (int i = 0; i < Value.Length; i++)
                {
                    // At the first index where the bytes differ, the smaller byte sorts first:
                    // {1,5} against {1,3} returns 1.
                    if (Value[i] != other.Value[i])
                    {
                        if (Value[i] <= other.Value[i])
                        {
                            return -1;
                        }
                        return 1;
                    }
                }
                return 0;
            }
            
            // A null array sorts before any non-null one, and two nulls compare as equal.
            if ((Value != null) && (other.Value == null))
            {
                return 1;
            }
            else if ((Value == null) && (other.Value != null))
            {
                return -1;
            }

            return 0;
        }

        public int CompareTo(object obj)
        {
            // An argument that is not a ComparableBytes, including null, is compared as a wrapper
            // holding a null array.
            return CompareTo(obj is ComparableBytes ? (ComparableBytes)obj : new ComparableBytes(null));
        }
    }
}
