/*
 * Keeps the list of result step types that an instrument allows and answers which of them may be
 * added where. SetSession resets the list to a fixed default set through InitRules, lets the
 * instrument adjust it through CollectResultRules, and only then stores the session. Root types
 * are the registered types for which IsResultRootStepType holds. In this class, the
 * child-placement checks, the grid-point methods and the classification colours all throw, so a
 * subclass must provide them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public class ResultRulesBase : IResultRules
    {
        private Session _session;

        /// <summary>
        /// Holds no duplicates, because AddStepType skips any type that is already present.
        /// </summary>
        private readonly List<StepType> _availableResultStepTypes = new List<StepType>();
        
        public Session CurrentSession => _session;

        /// <summary>
        /// Returns a snapshot copy, so callers cannot change the registered list through it.
        /// </summary>
        protected IEnumerable<StepType> AvailableStepTypes => _availableResultStepTypes.ToList();

        public virtual int[] ClassificationDefaultColors => throw new NotImplementedException("Not implemented in base class.");
        
        /// <summary>
        /// A filtered copy that is rebuilt on every read, so it always reflects the current list.
        /// </summary>
        protected IEnumerable<StepType> RootStepTypes => _availableResultStepTypes.Where(s => s.IsResultRootStepType()).ToList();

        #region creation stuff

        /// <summary>
        /// With this constructor no session is stored and CurrentSession stays null until
        /// SetSession runs, so GetStep then needs its session argument.
        /// </summary>
        public ResultRulesBase()
        {
        }

        public ResultRulesBase(Session session)
        {
            SetSession(session);
        }

		#endregion
		
		public void ClearStepTypes()
        {
            _availableResultStepTypes.Clear();
        }

        /// <summary>
        /// Adds the step type to the list.
        /// </summary>
        /// <param name="type">The type.</param>
        public void AddStepType(StepType type)
        {
            // Contains uses the type's default equality, so adding a type a second time leaves a
            // single entry in its original position.
            if (!_availableResultStepTypes.Contains(type))
            {
                _availableResultStepTypes.Add(type);
            }
        }
        
        public IEnumerable<StepType> GetRootStepTypes()
        {
            return RootStepTypes;
        }

        public virtual IEnumerable<StepType> GetAvailableStepTypes()
        {
            // Unlike AvailableStepTypes, this returns the live list itself rather than a copy.
            return _availableResultStepTypes;
        }

        public void SetSession(Session session)
        {
            // Each call rebuilds the list from the defaults, so types added by hand after an
            // earlier SetSession are discarded.
            GetRulesFromInstrument(session.Instrument);
            _session = session;
        }

        public virtual bool CanHaveThisAsChild(IEnumerable<StepType> parents, StepType child, IEnumerable<StepType> grandChildren = null)
        {
            throw new NotImplementedException("not implemented in base class!");
        }

        public virtual bool CanHaveThisAsChild(StepType type, Step parentStep)
        {
            throw new NotImplementedException("not implemented in base class!");
        }

        public virtual IEnumerable<StepType> GetAvailableStepTypes(IEnumerable<StepType> parents)
        {
            // The registered root result types are always offered; when there are parents, the
            // allowed child types are appended. A type that is both root and allowed appears twice.
            List<StepType> result = RootStepTypes.ToList();
            // Count() enumerates parents, and a null sequence throws here, so callers pass an
            // empty sequence for root, as ResultManager does.
            if (parents.Count() == 0)            // Current or to add step has no parent
            {
                return result;
            }

            foreach (StepType t in GetAvailableStepTypes())
            {
                // Every registered type, root types included, is tested against the parents
                // through CanHaveThisAsChild. The base version of that method throws, so this
                // branch only works with an override.
                if (CanHaveThisAsChild(parents, t))
                {
                    result.Add(t);
                }
            }

            return result;
        }

        public virtual bool GetPointCountAndDistance(Guid plateId, Guid stepId, out uint wellDiameterPointCount, out uint pointDistance)
        {
            throw new Exception("Not implemented in base class");
        }

        /// <summary>
        /// Converts relative grid (x,y) to absolute grid (point) coordinates
        /// </summary>
        /// <param name="wellDiameterPointCount">Well diameter point count.</param>
        /// <param name="pointDistance">Point distance.</param>
        /// <param name="x">handler specific x-coordinate of the desired point.</param>
        /// <param name="y">handler specific y-coordinate of the desired point.</param>
        /// <param name="wpX">Well point column.</param>
        /// <param name="wpY">Well point row.</param>
        public virtual bool GetWellGridPoint(uint wellDiameterPointCount, uint pointDistance, int x, int y, out uint wpX, out uint wpY)
        {
            throw new Exception("Not implemented in base class");
        }
		
        /// <summary>
        /// Falls back to the stored session when none is given.
        /// </summary>
        protected ResultStep GetStep(Guid stepId, Session session = null)
        {
            if (session == null)
            {
                session = this.CurrentSession;
            }

            return session.GetResultStep(stepId);
        }
        
        /// <summary>
        /// Defaults are loaded first, so whatever the instrument adds or removes starts from a
        /// known list. Subclasses can override this to build the list differently.
        /// </summary>
        protected virtual void GetRulesFromInstrument(Instrument instrument)
        {
            this.InitRules();
            instrument.CollectResultRules(this);
        }

        #region Private methods

        private void InitRules()
        {
            // Clearing first keeps repeated calls from piling up entries; the 16 types below are
            // the defaults offered before the instrument adjusts them.
            this.ClearStepTypes();
            this.AddStepType(StepType.Raw);
            this.AddStepType(StepType.DilutionCorrection);
            this.AddStepType(StepType.BlankSubtraction);
            this.AddStepType(StepType.KineticReduction);
            this.AddStepType(StepType.Normalization);
            this.AddStepType(StepType.Classification);
            this.AddStepType(StepType.StandardCurve);
            this.AddStepType(StepType.Graph);
            this.AddStepType(StepType.DoseResponse);
            this.AddStepType(StepType.QualityControl);
            this.AddStepType(StepType.ParallelLineAnalysis);
            this.AddStepType(StepType.PathlengthCorrection);
            this.AddStepType(StepType.BasicCalculation);
            this.AddStepType(StepType.AutomaticSave);
            this.AddStepType(StepType.AverageSDCV);
            this.AddStepType(StepType.MergeData);
        }

		#endregion

	}
}
