/*
 * Translates each state of the generic QueueStateMachine into the plate-level PlateMoveResult of
 * the same meaning. The plate queue's callers see plate terms instead of queue terms.
 */
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract partial class LayoutData
    {
        /// <summary>
        /// Maps a state of the plate queue to the plate move result of the same name.
        /// </summary>
        protected static PlateMoveResult ToPlateMoveResult(QueueState state)
        {
            switch (state)
            {
                case QueueState.Initialized:
                    return PlateMoveResult.Initialized;
                case QueueState.FirstItem:
                    return PlateMoveResult.FirstPlate;
                case QueueState.NextItemIn:
                    return PlateMoveResult.NextPlateIn;
                case QueueState.WasLastItem:
                    return PlateMoveResult.WasLastPlate;
                case QueueState.Executed:
                    return PlateMoveResult.Executed;
                default:
                    // Covers QueueState.NotInitialized and any value outside the named states.
                    return PlateMoveResult.NotInitialized;
            }
        }
    }
}
