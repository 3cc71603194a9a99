using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class that provides protocol manipulation methods.
    /// </summary>
    public class ProtocolManager : StepManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolManager"/> class.
        /// </summary>
        /// <param name="domainStepCreator">
        /// A domain step creator used to create steps.
        /// </param>
        public ProtocolManager(IDomainStepCreator domainStepCreator)
        {
            StepCreator = domainStepCreator;
        }

        /// <summary>
        /// Adds a step of a specified type to a specified parent and after a specified sister.
        /// </summary>
        /// <param name="type">
        /// A step type.
        /// </param>
        /// <param name="name">
        /// A step name. When not specified, the default name corresponding to the specified type is used.
        /// </param>
        /// <param name="parentId">
        /// An id of a parent step. Use <see cref="Guid.Empty"/> when making the new step top level (direct child of a protocol).
        /// </param>
        /// <param name="sisterId">
        /// An id of the sister step after which the new step should be added.
        /// Use <see cref="Guid.Empty"/> when making the new step the first child of a specified parent.
        /// </param>
        /// <returns>A resulting id of the new step.</returns>
        public override Guid AddStep(StepType type, string name = null, Guid parentId = default(Guid), Guid sisterId = default(Guid))
        {
            // A type that the rules reject yields Guid.Empty and the protocol is left unchanged.
            if(CanHaveAsChild(type, parentId))
            {
                var newStep = CreateStep(type, name);
                // Guid.Empty for the parent or sister is passed on to Protocol.GetStep as-is; the
                // new step is placed top level or first child according to the AddStep contract.
                Protocol.AddStep(newStep, Protocol.GetStep(parentId), Protocol.GetStep(sisterId));
                return newStep.Id;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Checks whether a specified step type can be added to a specified parent.
        /// </summary>
        /// <param name="type">A step type.</param>
        /// <param name="parentId">
        /// An id of a parent step. Use <see cref="Guid.Empty"/> when checking if the direct child of a protocol (level 0) can be added.
        /// </param>
        /// <returns>True when can, false otherwise.</returns>
        public override bool CanHaveAsChild(StepType type, Guid parentId = default(Guid))
        {
            // Result step types are never accepted, even at top level, and cause an exception
            // instead of a false result.
            if (type.IsResultStepType())
            {
                throw new ArgumentException("No ResultStep type allowed!");
            }

            // Every non-result step type may sit directly under the protocol, so no rule check is
            // done at level 0.
            if (parentId == Guid.Empty)
            {
                return true;
            }

            // Checks use all step types on the parent's ancestor path, not just the parent, so
            // restrictions from higher levels apply.
            var parentTypes = Protocol.GetStep(parentId).GetParentStepTypes();

            return Rules.CanHaveThisAsChild(parentTypes, type);
        }

        /// <summary>
        /// Checks whether a specified step type can be added to a specified parent.
        /// </summary>
        /// <param name="stepId">A step id.</param>
        /// <param name="parentId">
        /// An id of a parent step. Use <see cref="Guid.Empty"/> when checking if the direct child of a protocol (level 0) can be added.
        /// </param>
        /// <returns>True when can, false otherwise.</returns>
        protected override bool CanHaveAsChild(Guid stepId, Guid parentId = default(Guid))
        {
            var step = GetStep(stepId);
            if (step != null)
            {
                var type = step.Type;
                if (type.IsResultStepType())
                {
                    throw new ArgumentException("No ResultStep type allowed!");
                }

                if (parentId == default(Guid))
                {
                    return true;
                }
                IEnumerable<StepType> parentTypes = Protocol.GetStep(parentId).GetParentStepTypes();
                // For an existing step, its whole subtree is checked too, so moving it cannot
                // place a forbidden descendant under the new parent.
                IEnumerable<StepType> subtreeTypes = Protocol.GetSubtreeStepTypes(step);

                return Rules.CanHaveThisAsChild(parentTypes, type, subtreeTypes);
            }
            // An unknown step id gives false, not an exception.
            return false;
        }
    }
}
