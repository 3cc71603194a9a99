using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Exceptions that indicate situations not supported by the layout manager.
    /// </summary>
    public class LayoutManagerException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutManagerException"/> class.
        /// </summary>
        public LayoutManagerException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutManagerException"/> class
        /// using the specified message.
        /// </summary>
        /// <param name="message">A message.</param>
        public LayoutManagerException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutManagerException"/> class
        /// using the specified message and inner exception.
        /// </summary>
        /// <param name="message">A message.</param>
        /// <param name="inner">An inner exception.</param>
        public LayoutManagerException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
