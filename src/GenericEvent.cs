/*
 * Wraps a typed result with an optional error for event handlers, and derives Success from the
 * error alone.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class GenericEvent<T> : EventArgs
    {
        public T Result { get; set; }

        public ExceptionEvent Exception { get; set; }

        public bool Success
        {
            get
            {
                // Result is not checked, so a null Result with no Exception still reports success.
                if (Exception != null)
                {
                    return false;
                }

                return true;
            }
        }
    }

    public class ExceptionEvent : EventArgs
    {
        public string ErrorMessage { get; set; }

        public AggregateException Exception { get; set; }
    }
}
