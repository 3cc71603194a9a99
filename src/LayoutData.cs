using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract partial class LayoutData
    {
        /// <summary>
        /// Outcome of a plate move, mapped from the queue state machine's state.
        /// </summary>
        public enum PlateMoveResult
        {
            NotInitialized,
            Initialized,
            FirstPlate,
            NextPlateIn,
            WasLastPlate,
            Executed
        }

        /// <summary>
        /// Keeps the plate id queue and the current plate for the run.
        /// </summary>
        private QueueStateMachine<System.Guid> _plateQueue = new QueueStateMachine<Guid>();

        public LayoutData()
        {

        }

        public Guid CurrentPlateId
        {
            get
            {
                return _plateQueue.CurrentItem;
            }
        }

        public PlateMoveResult LastPlateMoveResult
        {
            get
            {
                return ToPlateMoveResult(_plateQueue.State);
            }
        }

        /// <summary>
        /// Initializes all plate ids in ascending order of plate numbers from a PlateLayout
        /// </summary>
        /// <param name="plateLayout">PlateLayout to initialize from</param>
        /// <returns>True is success else false</returns>
        public virtual bool InitializeLayoutData(PlateLayout plateLayout)
        {
            bool success = false;
            // Plates are queued by ascending PlateNumber; an empty layout leaves the queue
            // untouched and returns false.
            List<Guid> plateIds = plateLayout.Plates.OrderBy(x => x.PlateNumber).Select(s => s.Id).ToList();
            if (plateIds.Count > 0)
            {
                InitializePlateIds(plateIds);
                success = true;
            }
            return success;
        }

        public abstract List<Point2D> CurrentArea
        {
            get;
            set;
        }

        /// <summary>
        /// Moves next PlateId to be current PlateId in queue. The outcome of the move is returned as a PlateMoveResult.
        /// </summary>
        /// <returns>Result of the move, also telling why a new plate id was not taken</returns>
        public PlateMoveResult MoveNextPlateIdToCurrentPlateId()
        {
            // Only a move that brings in a plate triggers the update hook; the last-plate and
            // other results leave derived state as it was.
            PlateMoveResult reason = ToPlateMoveResult(_plateQueue.MoveNext());
            if(reason == PlateMoveResult.FirstPlate || reason == PlateMoveResult.NextPlateIn)
            {
                UpdateAfterPlateChange();
            }
            return reason;
        }

        public IEnumerable<Guid> GetQueuedPlates()
        {
            return _plateQueue.GetQueuedItems();
        }

        protected void InitializePlateIds(IEnumerable<Guid> plateIds)
        {
            _plateQueue.Initialize(plateIds);
        }

        /// <summary>
        /// Hook for subclasses to refresh per-plate state, such as the current area, after the
        /// current plate changes.
        /// </summary>
        protected virtual void UpdateAfterPlateChange()
        {
            
        }
    }
}
