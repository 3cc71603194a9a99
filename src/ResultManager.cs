/*
 * Adds and checks result steps in a protocol. Steps are built through the creator given to the
 * constructor, and the inherited rules decide where they may go. EditProtocol from StepManager
 * must have supplied Protocol and Rules before AddStep, CanHaveAsChild or GetAllowedResultSteps is
 * called.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class ResultManager : StepManager, IResultManager
    {
        public ResultManager(IDomainStepCreator domainStepCreator)
        {
            this.StepCreator = domainStepCreator;
        }

        #region IResultManager implementation
		
        /// <summary>
        /// Tries the requested parent first. If the rules refuse that parent but the type is a
        /// result root type, the step is added at root instead and parentId is ignored. Returns
        /// Guid.Empty when neither applies.
        /// </summary>
        public override Guid AddStep(StepType type, string name = null, Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            if (this.CanHaveAsChild(type, parentId))
            {
                Step step = this.CreateStep(type, name, parentId);
                this.Protocol.AddStep(step, this.Protocol.GetStep(parentId), this.Protocol.GetStep(sisterId));
                return step.Id;
            }

            if (type.IsResultRootStepType())
            {
                Step step = this.CreateStep(type, name, Guid.Empty);
                this.Protocol.AddStep(step, null, this.Protocol.GetStep(sisterId));
                return step.Id;
            }

            return Guid.Empty;
        }

        public override bool CanHaveAsChild(StepType type, Guid parentId = new Guid())
        {
            // Protocol step types are rejected with an exception rather than answered with false.
            if (type.IsProtocolStepType())
                throw new System.ArgumentException("No ProtocolStep type allowed!");

            // An empty parent id asks the rules with no parent types, which amounts to asking
            // whether the type may sit at root.
            if (parentId == Guid.Empty)
                return this.Rules.CanHaveThisAsChild(null, type, null);

            var parentTypes = this.Protocol.GetStep(parentId).GetParentStepTypes();
            return this.Rules.CanHaveThisAsChild(parentTypes, type, null);
        }

        public virtual IEnumerable<StepType> GetAllowedResultSteps(Step parent = null)
        {
            // At root (no parent) the rules give the root result types.
            var parentTypes = parent == null ? new List<StepType>() : parent.GetParentStepTypes();
            return this.Rules.GetAvailableStepTypes(parentTypes);
        }

		#endregion
    }
}
