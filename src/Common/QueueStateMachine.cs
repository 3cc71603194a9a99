using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// States of a <see cref="QueueStateMachine{T}"/>, in the order a run passes through them.
    /// </summary>
    public enum QueueState
    {
        NotInitialized,
        Initialized,
        FirstItem,
        NextItemIn,
        WasLastItem,
        Executed
    }

    /// <summary>
    /// Takes the items of a queue one at a time: each move makes the next queued item the current
    /// one, and the state tells whether it was the first, a following one, or whether the queue
    /// had run out.
    /// </summary>
    public class QueueStateMachine<T>
    {
        private Queue<T> _queue = new Queue<T>();

        public QueueState State { get; private set; }

        public T CurrentItem { get; private set; }

        /// <summary>
        /// Queues the items in the given order and forgets any current item.
        /// </summary>
        public void Initialize(IEnumerable<T> items)
        {
            _queue = new Queue<T>(items);
            CurrentItem = default(T);
            State = QueueState.Initialized;
        }

        /// <summary>
        /// Moves the next queued item in. When none is left the current item stays, and the state
        /// becomes WasLastItem, then Executed on further moves.
        /// </summary>
        public QueueState MoveNext()
        {
            switch (State)
            {
                case QueueState.NotInitialized:
                case QueueState.Executed:
                    break;
                case QueueState.WasLastItem:
                    State = QueueState.Executed;
                    break;
                default:
                    if (_queue.Count == 0)
                    {
                        State = State == QueueState.Initialized ? QueueState.Executed : QueueState.WasLastItem;
                        break;
                    }
                    State = State == QueueState.Initialized ? QueueState.FirstItem : QueueState.NextItemIn;
                    CurrentItem = _queue.Dequeue();
                    break;
            }
            return State;
        }

        /// <summary>
        /// The items still waiting in the queue, next one first.
        /// </summary>
        public IEnumerable<T> GetQueuedItems()
        {
            return _queue.ToList();
        }
    }
}
