/*
 * Shared editing logic for a protocol's step tree: adding, deleting, moving and renaming steps,
 * plus a cut/copy/paste clipboard kept in instance state. EditProtocol must run first to supply
 * the Protocol and Rules that every other member reads. Cut removes a step from the protocol at
 * once and holds it with its descendants until PasteCutStep adds them back. Copy keeps a detached
 * copy of a subtree, and each PasteCopiedStep copies that snapshot again, so one copy can be
 * pasted several times. Placement is decided by the subclass's CanHaveAsChild; for a paste under a
 * real parent, the rules are also asked about the types of the children.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract class StepManager : IStepManager
    {
        public Protocol Protocol { get; protected set; }

		public IRules Rules { get; protected set; }

		#region protected Variables

		protected IDomainStepCreator StepCreator { get; set; }

        /// <summary>
        /// Cut step
        /// </summary>
        protected Step CutStep { get; set; }

        /// <summary>
        /// Copy step
        /// </summary>
        protected Step CopiedStep { get; set; }

        /// <summary>
        /// Cut step children
        /// </summary>
        protected List<Step> CutChildren { get; set; }

        /// <summary>
        /// Copy step children
        /// </summary>
        protected List<Step> CopiedChildren { get; set; }

		#endregion

        /// <summary>
        /// Replaces any earlier copy. The copied root gets no parent, and each descendant copy
        /// placed in CopiedChildren points to a copied parent rather than to the original.
        /// </summary>
        public void Copy(Guid stepId)
        {
            var stepToCopy = this.Protocol.GetStep(stepId);
            this.CopiedChildren = new List<Step>();
            this.CopiedStep = this.CopyOriginalStep(stepToCopy, this.CopiedChildren);
        }

        public bool CanPasteCopiedStep(Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            // The step's own placement is checked first. Under a real parent, the rules are then
            // asked again with the types of all copied descendants, so a subtree whose children
            // would be invalid there is refused. At root, the first check alone decides.
            if (this.CopiedStep != null && this.CanHaveAsChild(this.CopiedStep.Type, parentId))
            {
                if (parentId != default(Guid))
                {
                    var parentTypes = this.Protocol.GetStep(parentId).GetParentStepTypes();

                    var childrenTypes = this.CopiedChildren.Select(c => c.Type);

                    return this.Rules.CanHaveThisAsChild(parentTypes, this.CopiedStep.Type, childrenTypes);
                }
                return true;
            }
            return false;
        }

        public bool CanPasteCutStep(Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            // Same checks as CanPasteCopiedStep, applied to the held cut subtree.
            if (this.CutStep != null && this.CanHaveAsChild(this.CutStep.Type, parentId))
            {
                if (parentId != default(Guid))
                {
                    var parentTypes = this.Protocol.GetStep(parentId).GetParentStepTypes();

                    var childrenTypes = this.CutChildren.Select(c => c.Type);

                    return this.Rules.CanHaveThisAsChild(parentTypes, this.CutStep.Type, childrenTypes);
                }
                return true;
            }
            return false;
        }

        public void Cut(Guid stepId)
        {
            // A second Cut before pasting replaces the held subtree, which then exists only in
            // these two properties until pasted.
            this.CutStep = this.Protocol.GetStep(stepId);
            this.CutChildren = new List<Step>();

            // Descendants are gathered while the step is still in the protocol, and only then is
            // the step deleted.
            this.Protocol.GetChildren(this.CutStep, this.CutChildren, this.CutStep.Type.IsProtocolStepType(), true, true);
            this.Protocol.DeleteStep(this.CutStep);
        }

        public virtual bool MoveStep(Guid stepId, Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            if (this.CanMoveStep(stepId, parentId, sisterId))
            {
                this.DoMoveStep(stepId, parentId, sisterId);
                return true;
            }

            return false;
        }

        public virtual bool CanMoveStep(Guid stepId, Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            // A step cannot be placed relative to itself.
            if (stepId == sisterId)
            {
                return false;
            }

            // Goes through the Guid overload, which returns false for an id that matches no step.
            if (!this.CanHaveAsChild(stepId, parentId))
            {
                return false;
            }

            return true;
        }

        public abstract bool CanHaveAsChild(StepType type, Guid parentId = new Guid());

        public void DeleteStep(Guid stepId)
        {
            var step = this.Protocol.GetStep(stepId);
            // An id that matches no step is ignored.
            if (step != null)
            {
                this.Protocol.DeleteStep(step);
            }
        }

        public abstract Guid AddStep(StepType type, string name = null, Guid parentId = new Guid(), Guid sisterId = new Guid());

        public void EditProtocol(Protocol protocol, IRules rules)
        {
            // Every other member reads these two, so this call must come before any of them.
            this.Protocol = protocol;
            this.Rules = rules;
        }

        public Step GetStep(Guid stepId)
        {
            return this.Protocol.GetStep(stepId);
        }

        public bool CanMoveDown(Guid stepId)
        {
            var step = this.Protocol.GetStep(stepId);
            return this.Protocol.CanMoveDown(step);
        }

        public bool CanMoveUp(Guid stepId)
        {
            var step =  this.Protocol.GetStep(stepId);
            return this.Protocol.CanMoveUp(step);
        }

        public void MoveDown(Guid stepId)
        {
            var step = this.Protocol.GetStep(stepId);
            // The rules are passed along, so the protocol can check the new position against them.
            this.Protocol.MoveDown(step, this.Rules);
        }

        public void MoveUp(Guid stepId)
        {
            var step = this.Protocol.GetStep(stepId);
            this.Protocol.MoveUp(step, this.Rules);
        }

		public void SetName(Guid stepId, string name)
        {
            this.GetStep(stepId).Name = name;
        }

        /// <summary>
        /// Nothing happens if the paste is not allowed. After a paste the cut is used up.
        /// </summary>
        public void PasteCutStep(Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            if (this.CanPasteCutStep(parentId, sisterId))
            {
                // Only the root of the subtree goes through AddStep. Its descendants keep their
                // parent links and are appended straight to the protocol's step lists.
                this.Protocol.AddStep(this.CutStep, this.Protocol.GetStep(parentId), this.Protocol.GetStep(sisterId));

                // Each child goes to the list of its own kind.
                this.Protocol.ProtocolSteps.AddRange(this.CutChildren.OfType<ProtocolStep>());
                this.Protocol.ResultSteps.AddRange(this.CutChildren.OfType<ResultStep>());
                // Clearing the clipboard makes CanPasteCutStep return false, so the same cut
                // cannot be pasted twice.
                this.CutStep = null;
                this.CutChildren = null;
            }
        }

        public Guid PasteCopiedStep(Guid parentId = new Guid(), Guid sisterId = new Guid())
        {
            if (this.CanPasteCopiedStep(parentId, sisterId))
            {
                List<Step> copiedChildren = new List<Step>();
                // Copies the snapshot again, so each paste gets new step objects. Matching works
                // because the snapshot's children point at snapshot parents, and the new copies
                // are re-pointed at the new root.
                var newStep = this.CopyStep(this.CopiedStep, this.CopiedChildren, copiedChildren);

                this.Protocol.AddStep(newStep, this.Protocol.GetStep(parentId), this.Protocol.GetStep(sisterId));

                // All descendants go into the list that matches the root's kind. This cast holds
                // because CopyOriginalStep gathers children only from that same list.
                if (newStep.Type.IsProtocolStepType())
                {
                    var children = copiedChildren.ConvertAll(x => (ProtocolStep)x);
                    this.Protocol.ProtocolSteps.AddRange(children);
                }
                else
                {
                    var children = copiedChildren.ConvertAll(x => (ResultStep)x);
                    this.Protocol.ResultSteps.AddRange(children);
                }

                return newStep.Id;
            }

            // Returned when the paste is not allowed.
            return System.Guid.Empty;
        }

        public virtual bool UpdateStepOrder()
        {
            return false;
        }
		
        #region protected Functions
		
        protected virtual Step CreateStep(StepType type, string name = null, Guid parentId = new Guid())
        {
            if (type.IsProtocolStepType())
            {
                // Protocol step types require Rules to be an IProtocolRules, otherwise the cast
                // throws InvalidCastException.
                var protocolRules = (IProtocolRules)this.Rules;
                // The new step gets the default area selection and the plate's well count from the
                // rules and is then initialised by them.
                var step = this.StepCreator.CreateProtocolStep(type, protocolRules.GetDefaultAreaSelection(), name, protocolRules.GetNumberOfWellsInPlate());

                protocolRules.InitializeStep(step);
                return step;
            }
            else
            {
                // Result steps are created against the parent step found by parentId.
                var parentStep = this.GetStep(parentId);
                return this.StepCreator.CreateResultStep(type, name, parentStep);
            }
        }

		/// <summary>
		/// Descendants are looked up only among steps of the root's own kind, so a protocol step's
		/// copy never collects result steps, and the reverse also holds.
		/// </summary>
		protected Step CopyOriginalStep(Step step, List<Step> children)
        {
            Step newStep =  step.Copy<Step>(true);
            // Detached, so the snapshot can later be pasted under any parent.
            newStep.Parent = null;
            List<Step> sameKindSteps = new List<Step>(); 
            if (step.Type.IsProtocolStepType())
            {
                sameKindSteps = this.Protocol.ProtocolSteps.ConvertAll(x => (Step)x);
                CopyChildren(step, sameKindSteps, newStep, children);
            }
            else
            {
                sameKindSteps = this.Protocol.ResultSteps.ConvertAll(x => (Step)x);
                CopyChildren(step, sameKindSteps, newStep, children);
            }

            return newStep;
        }

		protected Step CopyStep(Step step, List<Step> children, List<Step> copiedChildren)
        {
            // Unlike CopyOriginalStep, the parent is not reset here; AddStep in PasteCopiedStep
            // then places the root.
            Step newStep =  step.Copy<Step>(true);

            CopyChildren(step, children, newStep, copiedChildren);
            return newStep;
        }

		protected void DoMoveStep(Guid stepId, Guid parentId, Guid sisterId)
        {
            var step = this.GetStep(stepId);
            var parent = this.GetStep(parentId);
            var sister = this.GetStep(sisterId);

            // With a sister the step goes after it; when no sister step is found, MoveBefore is
            // called with a null sister.
            if (sister != null)
            {
                this.Protocol.MoveAfter(step, parent, sister);
            }
            else
            {
                this.Protocol.MoveBefore(step, parent, sister);
            }
        }

		protected virtual bool CanHaveAsChild(Guid stepId, Guid parentId = new Guid())
        {
            Step step = this.GetStep(stepId);

            // An unknown step id gives false instead of throwing.
            return step != null && this.CanHaveAsChild(step.Type, parentId);
        }
        
        #endregion

		#region Private Functions
		
        /// <summary>
        /// Depth-first copy: each child is copied, pointed at the copied parent and added before
        /// its own children, so every parent comes ahead of its descendants. Example: A with child
        /// B and grandchild C gives [B', C'], where B'.Parent is A' and C'.Parent is B'.
        /// </summary>
        private static void CopyChildren(Step parent, List<Step> children, Step copiedParent, List<Step> copiedChildren)
        {
            // Each level scans the whole list and matches on the Parent link.
            foreach (Step child in children.Where(s => s.Parent == parent))
            {
                Step copiedChild = child.Copy<Step>(true);
                copiedChild.Parent = copiedParent;
                copiedChildren.Add(copiedChild);
                CopyChildren(child, children, copiedChild, copiedChildren);
            }
        }

		#endregion

	}
}
