/*
 * Holds the baseline protocol-editing rules that apply whatever the instrument: which step types
 * may be offered, how steps may nest under control steps, plate-size caps on some measurement
 * types, and checks on the monitoring temperature. Many limit and validation queries are virtual,
 * so derived rule classes supply the instrument-specific answers. On construction and on
 * RefreshRules the step-type list is reset to three defaults and then passed, with this instance,
 * to the session's instrument so it can extend the list. Step-type queries filter that list by
 * cuvette mode or by the well count of the session's first plate. CanHaveThisAsChild adds nesting
 * rules on top, and the parents overload of GetAvailableStepTypes applies them to each candidate
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain.Resources;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Implements both rule interfaces; much instrument-specific behaviour comes from overriding
    /// the virtual members, while the step-type list and nesting logic stay here.
    /// </summary>
    public class ProtocolRulesBase : IProtocolRules, IRules
    {
        /// <summary>
        /// The session.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Ordered list of step types this rules instance offers. It is private and only
        /// AddStepType adds to it, so it never holds duplicates, and types keep the order in which
        /// they were added.
        /// </summary>
        readonly List<StepType> _availableProtocolStepTypes = new List<StepType>();

        // List of StepTypes with corresponding maximum PlateTemplate WellCount
        private static readonly Dictionary<StepType, int> StepTypeMaxWellCountMap = new Dictionary<StepType, int>
        {
            {StepType.PhotometricFilterMeasurementStep, 384},
            {StepType.PhotometricMultiWavelengthMeasurement, 384},
            {StepType.PhotometricSpectrumMeasurement, 384},
            {StepType.LuminometricSpectrumMeasurement, 384},
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolRulesBase" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public ProtocolRulesBase(Session session)
        {
            // Runs before _session is assigned, so CurrentSession is still null during this call
            // and in any override it reaches. The session itself must be non-null, because its
            // Instrument is read first.
            GetRulesFromInstrument(session.Instrument);
            _session = session;
        }

        /// <summary>
        /// Gets the current session.
        /// </summary>
        /// <value>
        /// The current session.
        /// </value>
        public Session CurrentSession
        {
            get
            {
                return _session;
            }
        }

        /// <summary>
        /// Gets or sets the instrument capability.
        /// </summary>
        /// <value>
        /// The instrument capability.
        /// </value>
        public IInsturmentCapability InstrumentCapability { get; protected set; }

        public IProtocolCapabilityKnowledge CapabilityKnowledge { get; protected set; }

        /// <summary>
        /// Determines whether this instance is cuvette template.
        /// </summary>
        /// <returns>
        /// true if the template is cuvette template; otherwise, false.
        /// </returns>
        public virtual bool IsCuvetteTemplate
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Determines whether this instance is micro drop template.
        /// </summary>
        /// <returns>
        /// true if the template is micro drop template; otherwise, false.
        /// </returns>
        public virtual bool IsMicroDropTemplate
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns if multi-point measurement panel can be show.
        /// </summary>
        public virtual bool IsMultipointMeasurementAllowed
        {
            get
            {
                // Reads InstrumentCapability, which this class never assigns; if nothing has set
                // it, this getter throws a NullReferenceException.
                // IsMultipointMeasurementSelectedByDefault, RefreshRules and the other
                // capability-based members share this dependency.
                return InstrumentCapability.IsMultipointMeasurementCapability;
            }
        }

        /// <summary>
        /// Returns if multi-point measurement panel is checked by default.
        /// </summary>
        public virtual bool IsMultipointMeasurementSelectedByDefault
        {
            get
            {
                return InstrumentCapability.IsMultipointSelectedByDefault;
            }
        }

        protected IEnumerable<StepType> AvailableStepTypes
        {
            get
            {
                // Returns a copy, so callers that cast or enumerate the result cannot change the
                // internal list.
                return _availableProtocolStepTypes.ToList();
            }
        }

        protected IEnumerable<StepType> ControlStepTypes
        {
            get
            {
                // Snapshot of the available types that report themselves as control steps, the
                // only kind that may have children in CanHaveThisAsChild.
                return _availableProtocolStepTypes.Where(s => s.IsControlStepType()).ToList();
            }
        }

        public virtual IEnumerable<StepType> GetAvailableStepTypes()
        {
            if (IsCuvetteTemplate)
            {
                // In cuvette mode only cuvette-capable types are offered, and the plate well-count
                // cap is not applied.
                return _availableProtocolStepTypes.Where(s => s.IsCuvetteStepType()).ToList();
            }
            else
            {
                // Well count of the first plate's template; if the session, the first plate or its
                // template is missing, the count falls back to 0, which passes every cap in
                // StepTypeMaxWellCountMap.
                var wellCount = CurrentSession?.PlateLayout.Plates.FirstOrDefault()?.PlateTemplate?.WellCount ?? 0;
                // A deferred query, not a copy: it is evaluated each time it is enumerated,
                // against the list as it is at that moment. For example, with a 1536-well template
                // the four capped measurement types drop out, while with 96 or 384 wells every
                // type stays.
                return _availableProtocolStepTypes.Where(x => IsStepTypeAllowed(x, wellCount));
            }
        }

        public IEnumerable<StepType> GetControlStepTypes()
        {
            if (IsCuvetteTemplate)
            {
                // Unlike GetAvailableStepTypes, the non-cuvette branch here applies no well-count
                // filter, so capped control types are still returned.
                return ControlStepTypes.Where(s => s.IsCuvetteStepType()).ToList();
            }
            else
            {
                return ControlStepTypes;
            }
        }

        /// <summary>
        /// Refreshes the rules.
        /// </summary>
        public void RefreshRules()
        {
            // The step-type list is rebuilt from the session's current Instrument first, and only
            // then is the capability refreshed from that same instrument; an instrument swapped on
            // the session is picked up on both.
            GetRulesFromInstrument(_session.Instrument);
            InstrumentCapability.Refresh(_session.Instrument);
        }

        /// <summary>
        /// Clears the step types.
        /// </summary>
        public void ClearStepTypes()
        {
            _availableProtocolStepTypes.Clear();
        }

        /// <summary>
        /// Adds the type of the step.
        /// </summary>
        /// <param name="type">The type.</param>
        public void AddStepType(StepType type)
        {
            // Adding a type already present is a no-op, so repeated calls keep the list free of
            // duplicates and the original position unchanged.
            if (!_availableProtocolStepTypes.Contains(type))
            {
                _availableProtocolStepTypes.Add(type);
            }
        }

        /// <summary>
        /// Determines whether this instance can have this as child.
        /// Currently only Control step can have sub steps (children).
        /// </summary>
        /// <param name="parents">The parent step types.</param>
        /// <param name="child">The child step type.</param>
        /// <returns>
        ///   <c>true</c> if this instance can have this as child; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHaveThisAsChild(IEnumerable<StepType> parents, StepType child, IEnumerable<StepType> grandChildren = null)
        {
            // The child must be offered in the current plate or cuvette context at all, whatever
            // its place in the tree.
            if (!GetAvailableStepTypes().Contains(child))
            {
                return false;
            }
            // parents holds the step types above the insertion point; grandChildren, when given,
            // holds the types already below the child, so a whole subtree can be checked before it
            // is moved.
            switch (parents.Count())
            {
                case 0:
                    return true;                    // first step in Protocol.
                default:
                    // Only the first element of parents decides whether nesting is possible at
                    // all. The lineage sets below then use every element, whatever its position.
                    if (parents.First().IsControlStepType())
                    {
                        // Types already present above the insertion point, merged into a set so
                        // only presence matters, not depth or count.
                        var originalLineage = new HashSet<StepType>(parents);
                        // We do not allow nesting:
                        //  * within Equivalent Control. 
                        //  * within Well Control
                        //  * for Areas within Kinetic
                        //  * for Kinetic within Kinetic
                        var updatedLineage = new HashSet<StepType>();
                        // Types the insertion would bring in: the child itself plus everything
                        // beneath it.
                        updatedLineage.Add(child);
                        if (grandChildren != null)
                        {
                            updatedLineage.UnionWith(grandChildren);
                        }

                        // Area may appear only once in a lineage: for example, parents
                        // [KineticLoop, Area] with an Area child, or with a child whose subtree
                        // holds an Area, is rejected here before the kinetic rules run.
                        if (originalLineage.Contains(StepType.Area) && updatedLineage.Contains(StepType.Area))
                        {
                            return false;
                        }
                        else if (originalLineage.Contains(StepType.KineticLoop))
                        {
                            // Under a kinetic loop the subtree may not contain another kinetic or
                            // well loop, a pause, a shake or drawer moves. Area is allowed only
                            // when the instrument's product id equals VARIOSKANLUX_PID. For
                            // example, parents [KineticLoop] with an Area child passes on that
                            // instrument and fails on any other.
                            if (updatedLineage.Contains(StepType.KineticLoop) ||
                                updatedLineage.Contains(StepType.WellLoop) ||
                                updatedLineage.Contains(StepType.Pause) ||
                                updatedLineage.Contains(StepType.Shake) ||
                                updatedLineage.Contains(StepType.OpenDrawer) ||
                                updatedLineage.Contains(StepType.CloseDrawer) ||
                                (updatedLineage.Contains(StepType.Area) && CurrentSession.Instrument.InstrumentType.ProductId != InstrumentIdentification.VARIOSKANLUX_PID))
                            {
                                return false;
                            }
                        }

                        // Checked independently of the kinetic branch, so a lineage holding both
                        // loop types must satisfy both sets of restrictions.
                        if (originalLineage.Contains(StepType.WellLoop))
                        {
                            if (updatedLineage.Contains(StepType.WellLoop) ||
                                updatedLineage.Contains(StepType.Area) ||
                                updatedLineage.Contains(StepType.Pause) ||
                                updatedLineage.Contains(StepType.OpenDrawer) ||
                                updatedLineage.Contains(StepType.CloseDrawer))
                            {
                                return false;
                            }
                        }
                    }
                    else //cant have any child
                    {
                        // The first parent is not a control step type, so nothing may be nested
                        // under it.
                        return false;
                    }
                    break;
            }
            return true;
        }

        public IEnumerable<StepType> GetAvailableStepTypes(IEnumerable<StepType> parents)
        {
            if (parents == null)
            {
                // An empty list is valid and means top level, where every available type passes.
                throw new ArgumentNullException("Parents cannot be null. Empty list is allowed.");
            }

            var allowedTypes = new List<StepType>();
            // Each candidate is checked without grandchildren, so only the child type itself is
            // tested against the lineage; subtree checks need a direct call to CanHaveThisAsChild.
            foreach (var stepType in GetAvailableStepTypes())
            {
                if (CanHaveThisAsChild(parents, stepType))
                {
                    allowedTypes.Add(stepType);
                }
            }
            return allowedTypes;
        }

        public virtual bool IsOpticsSelectable()
        {
            return InstrumentCapability.IsBottomOpticsInstalled;
        }

        /// <summary>
        /// The step id is ignored here; optics selectability depends only on whether bottom optics
        /// are installed.
        /// </summary>
        public virtual bool IsOpticsSelectable(Guid stepId)
        {
            return IsOpticsSelectable();
        }

        public virtual bool IsBottomOpticsMeasurementsInCurrentProtocol()
        {
            return false;
        }

        public virtual int GetNumberOfWellsInPlate()
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual IEnumerable<WellLocation> GetDefaultAreaSelection()
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual void GetKineticLoopLimits(out int min, out int max)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetNumberOfKineticIterations(out int num, Guid stepId)
        {
            throw new NotImplementedException();
        }

        public virtual bool GetEstimatedTotalTime(out TimeSpan estimate, Guid stepId)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual void GetWellCountLimits(out int min, out int max)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsValidTipPosition(uint dispenser, IProtocolStep dispenseStep, bool acceptDefaultPositions = true)
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual bool GetAbsoluteDispenseVolumeLimits(uint dispenser, out uint min, out uint max)
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual bool GetDispenseVolumeLimits(uint dispenser, out uint min, out uint max, Guid stepId = default(Guid))
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual uint GetMaximumDispenseVolumeFromWell()
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual bool CanDispenseStepHaveMeasurementIteration(Guid stepId, bool mustHaveMeasurement = false)
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual bool GetDispenseStepMeasurementIterationLimits(Guid stepId, out uint min, out uint max, bool mustHaveMeasurement = false)
        {
            throw new NotImplementedException("Not implemented in base class");
        }

        public virtual bool PreExecutionProtocolCheck(bool checkPlateBeforeExecution, List<PreExecutionInformation> errors)
        {
            return true;
        }

        public virtual PreExecutionCheckRequest GetPreExecutionCheckRequest(bool checkPlateBeforeExecution)
        {
            // With no session the base returns null.
            if (CurrentSession != null)
            {
                throw new NotImplementedException("Not implemented in base class");
            }
            return null;
        }

        public virtual bool PreExecutionValidate(IInstrument actualInstrument, bool checkPlateBeforeExecution, List<PreExecutionInformation> errors)
        {
            return true;
        }

        public virtual bool ValidateProtocolRoot(Protocol protocol, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public bool ValidateStep(Guid stepId, List<ValidationError> errors)
        {
            // Resolves the id through the session, then defers to the step overload, which derived
            // classes override.
            var step = GetStep(stepId);
            return ValidateStep(step, errors);
        }

        public virtual bool ValidateStep(IProtocolStep step, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual decimal GetWellDiameter()
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetMultiPointControlVisibility(Guid stepId)
        {
            return false;
        }

        /// <summary>
        /// Get the UI visibility of spinbutton control for FluoroSpot number of equivalent measurements
        /// </summary>
        /// <param name="stepId">The step id </param>
        public virtual bool GetFluoroSpotEquivalentMeasurementControlVisibility(Guid stepId)
        {
            return false;
        }

        public virtual int GetWellDiameterPointCount(Guid stepId)
        {
            return 1; // by default, measure one time only.
        }

        public virtual void GetMeasureGroupSizeLimits(out int min, out int max)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual IEnumerable<int> GetValidMovements()
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetLagTimeLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, Guid stepId, List<ValidationError> errors = null)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsLagTimeValid(TimeSpan lagTime, Guid stepId, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetSamplingTimeUILimits(out TimeSpan min, out TimeSpan max, Guid stepId)
        {
            // Returning false marks that no UI limits apply, and the out values span the whole
            // TimeSpan range, so any value lies within them.
            min = TimeSpan.MinValue;
            max = TimeSpan.MaxValue;
            return false;
        }

        public virtual bool GetSamplingTimeSpinStepSize(out int stepSize, Guid stepId, bool spinUp = false)
        {
            // A spin step of 1 with false means the base imposes no specific step size.
            stepSize = 1;
            return false;
        }

        public virtual bool GetSamplingTimeLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, Guid stepId, List<ValidationError> errors = null)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsSamplingTimeValid(TimeSpan lagTime, Guid stepId, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetFilterIntervalLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, out bool isApplicable, Guid stepId, List<ValidationError> errors = null)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsFilterIntervalValid(TimeSpan filterInterval, Guid stepId, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetWellIntervalLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, out bool isApplicable, Guid stepId, List<ValidationError> errors = null)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsWellIntervalValid(TimeSpan wellInterval, Guid stepId, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetKineticIntervalLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, out bool isApplicable, Guid stepId, List<ValidationError> errors = null)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsKineticIntervalValid(TimeSpan kineticInterval, Guid stepId, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetGroupIntervalLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, out bool isApplicable, Guid stepId, List<ValidationError> errors = null)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsGroupIntervalValid(TimeSpan groupInterval, Guid stepId, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual void GetWaveLengthLimits(Guid stepId, out int excitationWavelengthMin, out int excitationWavelengthMax, out int emissionWavelengthMin, out int emissionWavelengthMax, out int stepWavelengthMin, out int stepWavelengthMax)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual void GetDelayIntegrationLimits(out int delayMin, out int delayMax, out int integrationMin, out int integrationMax)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual void GetDelayIntegrationLimits(Guid stepId, out int delayMin, out int delayMax, out int integrationMin, out int integrationMax)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool AreDelayAndIntegrationValid(Guid stepId, int delay, int integration, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool IsPhotometricMultiWLWavelengthValid(Guid stepId, int excitationWavelength, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool AreFluorometricMultiWLWavelengthsValid(Guid stepId, int excitationWavelength, int emissionWavelength, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool AreTRFMultiWLWavelengthsValid(Guid stepId, int excitationWavelength, int emissionWavelength, List<ValidationError> errors)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual bool GetAlphaMeasurementTimeLimits(out TimeSpan excitationMin, out TimeSpan excitationMax, out TimeSpan delayMin, out TimeSpan delayMax, out TimeSpan integrationMin, out TimeSpan integrationMax)
        {
            throw new Exception("Not implemented in base class");
        }

        public virtual int? GetDefaultMeasurementOrder()
        {
            return InstrumentCapability.GetDefaultMeasurementOrder();
        }

        public virtual int GetWellIntervalCentiseconds()
        {
            // Requires CurrentSession and its Protocol to be non-null; the well interval is
            // converted with ToCentiSeconds, passing 10u.
            return CurrentSession.Protocol.WellInterval.ToCentiSeconds(10u);
        }

        /// <summary>
        /// Returns the allowable shaker speeds corresponding to the optional shake force
        /// </summary>
        /// <param name="force">The shaking force, or null for any force will do</param>
        /// <returns>A collection of available shaker speeds in RPM</returns>
        public virtual IList<int> GetAvailableShakeSpeedsRpm(int? force)
        {
            // The base offers no shake speeds for any force, so a shake step has nothing to choose
            // from unless a derived class overrides this.
            return new List<int>();
        }

        /// <summary>
        /// Returns which of the shake speed options (low, medium, high) can be selected for a given shake speed. 
        /// </summary>
        /// <param name="shakeSpeedRPM">The shake speed in RPM.</param>
        /// <param name="isLowSelectable">if set to <c>true</c> if low force can be selected.</param>
        /// <param name="isMediumSelectable">if set to <c>true</c> if medium force can be selected.</param>
        /// <param name="isHighSelectable">if set to <c>true</c> if high force can be selected.</param>
        /// <returns></returns>
        public virtual bool GetAvailableShakeForceSelections(int shakeSpeedRPM, out bool isLowSelectable, out bool isMediumSelectable, out bool isHighSelectable)
        {
            // All three force options are reported as unavailable, and the false return tells the
            // caller no selection data exists.
            isLowSelectable = isMediumSelectable = isHighSelectable = false;
            return false;
        }

        public virtual bool IsPathLengthCorrectionAllowed(Guid stepId)
        {
            throw new Exception("Not implemented in base class");
        }

        #region PLATE TEMPLATE LIMITATION RULES

        /// <summary>
        /// Initializes a step with values based on plate template limitations
        /// (Additions should go to inherited protocol rules classes.)
        /// </summary>
        /// <param name="step">The step to be checked and edited</param>
        public virtual void InitializeStep(ProtocolStep step)
        {
        }

        #endregion

        #region PRIVATE METHODS

        protected ProtocolStep GetStep(Guid stepId)
        {
            // Lookup goes through the session, so CurrentSession must be set; the call fails
            // during construction, when it is still null.
            return CurrentSession.GetProtocolStep(stepId);
        }

        protected virtual void GetRulesFromInstrument(Instrument instrument)
        {
            // The list is reset to the defaults first, so any types the instrument adds extend
            // that base set rather than a stale list.
            InitRules();
            // The instrument receives this instance, so it can call AddStepType, ClearStepTypes or
            // other public members to shape the rules.
            instrument.CollectProtocolRules(this);
        }

        protected virtual bool CanHaveProtocolStep(IProtocolStep step, IList<ValidationError> errors)
        {
            // The plate check runs first and, on failure, returns without the availability check,
            // so only its error is recorded.
            if (!ValidateStepTypeWithPlateTemplate(step, errors))
            {
                return false;
            }
            // Availability here includes the same well-count filter, so for capped types this
            // rarely adds a second failure after the plate check passes.
            var can = GetAvailableStepTypes().ToList().Contains(step.Type);
            if (!can)
            {
                // The step is fetched again from the session to get its display name; the message
                // is formatted with that name and the step type.
                var protocolStep = CurrentSession.GetProtocolStep(step.Id);
                var msg = string.Format(Platform_Domain.ProtocolRules_IllegalStep, protocolStep.Name, step.Type);
                // Inserted at index 0 so this error comes ahead of any errors the caller already
                // collected.
                errors.Insert(0, new ValidationError()
                {
                    Category = ValidationErrorCategory.Step,
                    Severity = Severity.Error,
                    Property = "Step",
                    Message = msg,
                    StepId = step.Id
                });
            }
            return can;
        }

        protected bool ValidateTemperatureMonitoring(Protocol protocol, List<ValidationError> errors)
        {
            // No monitoring temperature set means there is nothing to check, so the protocol is
            // valid.
            if (!protocol.MonitoringTemperature.HasValue)
            {
                return true;
            }
            // The instrument must have an incubator module among those returned by
            // GetInstrumentModules(true, true).
            var hasIncubator = CurrentSession.Instrument.GetInstrumentModules(true, true)
                .Any(x => x.InstrumentModuleType == InstrumentModuleType.Incubator);

            // Limits come in centi-Celsius; the first out value is discarded, and the protocol
            // temperature is compared directly against the other two.
            InstrumentCapability.GetMonitoringTemperatureCentiCelsiusLimits(out int _, out int minTemp, out int maxTemp);
            var temp = protocol.MonitoringTemperature.Value;
            // Both bounds are inclusive: with limits 2000 to 4500, a value of 2000 or 4500 passes
            // and 1999 counts as too cold.
            var tooCold = temp < minTemp;
            var tooHot = temp > maxTemp;
            // All three conditions must hold; any failure falls through to build exactly one
            // error.
            var ok = hasIncubator && !tooCold && !tooHot;
            if (ok)
            {
                return true;
            }
            string message = null;
            // Only one message is reported, chosen in priority order: missing incubator first,
            // then too cold, then too hot.
            if (!hasIncubator)
            {
                message = Platform_Domain.RulesErrorNoIncubator;
            }
            else if (tooCold)
            {
                message = Platform_Domain.RulesErrorTemperatureTooLow;
            }
            else if (tooHot)
            {
                message = Platform_Domain.RulesErrorTemperatureTooHigh;
            }
            // Appended rather than inserted, unlike the step errors, and StepId carries the
            // protocol's own id.
            errors.Add(new ValidationError
            {
                Category = ValidationErrorCategory.Protocol,
                Severity = Severity.Error,
                Property = nameof(Protocol.MonitoringTemperature),
                Message = message,
                StepId = protocol.Id
            });
            return false;
        }

        protected virtual bool ValidateStepTypeWithPlateTemplate(IProtocolStep step, IList<ValidationError> errors)
        {
            var allowedWellCount = 0;
            // Types absent from the map have no cap and always pass.
            if (!StepTypeMaxWellCountMap.TryGetValue(step.Type, out allowedWellCount))
            {
                return true;
            }
            // Same fallback as GetAvailableStepTypes: no session, plate or template yields 0,
            // which passes any cap.
            var wellCount = CurrentSession?.PlateLayout.Plates.FirstOrDefault()?.PlateTemplate?.WellCount ?? 0;

            // Inclusive cap: for PhotometricSpectrumMeasurement, 384 wells passes while 1536 fails
            // with a message formatted with 1536 and 384.
            var isValid = wellCount <= allowedWellCount;
            if (!isValid)
            {
                var msg = string.Format(Platform_Domain.ProtocolRulesPlateMaximumWellsError, wellCount, allowedWellCount);
                // Inserted at index 0 so the plate-size error appears before other errors in the
                // list.
                errors.Insert(0, new ValidationError()
                {
                    Category = ValidationErrorCategory.Step,
                    Severity = Severity.Error,
                    Message = msg,
                    StepId = step.Id
                });
            }
            return isValid;
        }

        protected void GetAvailableShakeForceSelections(short productId, PlateTemplate plateTemplate, ref bool isLowSelectable, ref bool isMediumSelectable, ref bool isHighSelectable)
        {
            // Works on copies of the caller's flags and writes them back only at the end; the code
            // below only ever clears the high flag, so low and medium pass through unchanged and
            // no flag is ever turned on.
            var originalIsLowSelectable = isLowSelectable;
            var originalIsMediumSelectable = isMediumSelectable;
            var originalIsHighSelectable = isHighSelectable;

            // Applies only to the three product ids listed; for any other product the flags come
            // back exactly as passed in.
            if (productId == InstrumentIdentification.VARIOSKANLUX_PID || productId == InstrumentIdentification.FLUOROSKAN_PID || productId == InstrumentIdentification.LUMINOSKAN_PID)
            {
                // Clears the high option for one plate template, matched by its fixed id.
                if (plateTemplate.Id == Guid.Parse("2FDA4DDB-E42D-4512-B748-C135600E7689"))
                {
                    originalIsHighSelectable = false;
                }
            }

            if (productId == InstrumentIdentification.VARIOSKANLUX_PID || productId == InstrumentIdentification.FLUOROSKAN_PID || productId == InstrumentIdentification.LUMINOSKAN_PID)
            {
                // 96 well culture plates and 'u' shaped bottoms   
                if (plateTemplate.WellBottomShape.HasValue)
                {
                    if (plateTemplate.WellBottomShape.Value == BottomShape.U)
                    {
                        if (plateTemplate.GetWellCount() == 96)
                        {
                            originalIsHighSelectable = false;
                        }
                    }
                }
            }

            // Copies back to the ref parameters, so the caller sees the combined effect of both
            // checks.
            isLowSelectable = originalIsLowSelectable;
            isMediumSelectable = originalIsMediumSelectable;
            isHighSelectable = originalIsHighSelectable;
        }

        private void InitRules()
        {
            // Resets to exactly Area, KineticLoop and Pause in that order, discarding anything
            // added before.
            ClearStepTypes();
            AddStepType(StepType.Area);
            AddStepType(StepType.KineticLoop);

            AddStepType(StepType.Pause);
        }

        private bool IsStepTypeAllowed(StepType type, int wellCount)
        {
            var allowedWellCount = 0;
            // Same cap logic as ValidateStepTypeWithPlateTemplate without recording an error: an
            // unlisted type passes, and a listed type passes only when wellCount is at most its
            // cap of 384.
            if (!StepTypeMaxWellCountMap.TryGetValue(type, out allowedWellCount))
            {
                return true;
            }
            return wellCount <= allowedWellCount;
        }
        #endregion
    }
}
