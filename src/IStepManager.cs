/*
 * Edits a Protocol's step tree by Guid id. Most actions have a Can check taking the same targets,
 * such as CanMoveStep for MoveStep. The paste methods take no source id, so they act on a step
 * picked by an earlier Copy or Cut.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
	public interface IStepManager
	{
		Protocol Protocol { get; }

		IRules Rules { get; }

		/// <summary>
		/// An omitted parentId or sisterId arrives as Guid.Empty, which cannot be told apart from
		/// an explicit Guid.Empty; this holds for every optional Guid here.
		/// </summary>
		Guid AddStep(StepType type, string name = null, Guid parentId = new Guid(), Guid sisterId = new Guid());

		bool CanHaveAsChild(StepType type, Guid parentId = new Guid());

		bool CanPasteCopiedStep(Guid parentId = new Guid(), Guid sisterId = new Guid());

		bool CanPasteCutStep(Guid parentId = new Guid(), Guid sisterId = new Guid());

		void Copy(Guid stepId);

		void Cut(Guid stepId);

		void DeleteStep(Guid stepId);

		void EditProtocol(Protocol protocol, IRules rules);

		Step GetStep(Guid stepId);

		bool CanMoveDown(Guid stepId);

		bool CanMoveUp(Guid stepId);

		bool MoveStep(Guid stepId, Guid parentId = new Guid(), Guid sisterId = new Guid());

		bool CanMoveStep(Guid stepId, Guid parentId = new Guid(), Guid sisterId = new Guid());

		bool UpdateStepOrder();

		void MoveDown(Guid stepId);

		void MoveUp(Guid stepId);

		Guid PasteCopiedStep(Guid parentId = new Guid(), Guid sisterId = new Guid());

		void PasteCutStep(Guid parentId = new Guid(), Guid sisterId = new Guid());

		void SetName(Guid stepId, string name);
	}
}
