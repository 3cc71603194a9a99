using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Base coordinator for all protocol type specific subclasses. Gets the basic knowledge from the subclass, and
    /// provides input handling and decides what to do with it.
    /// </summary>
    public interface IProtocolRules : IRules
    {
        /// <summary>
        /// Provides the Platform with knowledge about the instrument basic capabilities
        /// </summary>
        IInsturmentCapability InstrumentCapability { get; }

        /// <summary>
        /// Provides the Platform with the rule definition about chemistry type of protocols.
        /// </summary>
        IProtocolCapabilityKnowledge CapabilityKnowledge { get; }
        
        /// <summary>
        /// Indicates if the current template is a Cuvette template.
        /// </summary>
        Boolean IsCuvetteTemplate { get; }

        /// <summary>
        /// Indicates if the current template is Micro Drop template.
        /// </summary>
        Boolean IsMicroDropTemplate { get; }

        /// <summary>
        /// Multipoint measurement is 'allowed' by the instrument and the current protocol
        /// </summary>
        Boolean IsMultipointMeasurementAllowed { get; }

        /// <summary>
        /// Multipoint measurement is 'selected' by default according to the instrument's capability
        /// </summary>
        Boolean IsMultipointMeasurementSelectedByDefault { get; }

        /// <summary>
        /// Returns a collection of control step-types by protocol type.
        /// </summary>
        /// <returns></returns>
        IEnumerable<StepType> GetControlStepTypes();

        /// <summary>
        /// Performs a check of all the protocol-root level values prior to a run attempt. 
        /// This only performs protocol type specific checks.
        /// This call has side effects. It updates the session if necessary with informative
        /// or correcting information and so should be called prior to any validation wizard
        /// or pep check that depends on the state of the session. 
        /// </summary>
        /// <returns>True if all checks pass, else false</returns>
        bool PreExecutionProtocolCheck(bool checkPlateBeforeExecution, List<PreExecutionInformation> errors);
        
        /// <summary>
        /// Builds the request sent for the pre-execution check.
        /// </summary>
        PreExecutionCheckRequest GetPreExecutionCheckRequest(bool checkPlateBeforeExecution);

        /// <summary>
        /// Checks against the connected instrument and adds problems to errors.
        /// </summary>
        bool PreExecutionValidate(IInstrument actualInstrument, bool checkPlateBeforeExecution, List<PreExecutionInformation> errors);
        /// <summary>
        /// Adds problems to errors and returns false if any are found.
        /// </summary>
        Boolean ValidateProtocolRoot(Protocol protocol, List<ValidationError> errors);
        /// <summary>
        /// Validates the given step object.
        /// </summary>
        Boolean ValidateStep(IProtocolStep step, List<ValidationError> errors);
        /// <summary>
        /// Looks up the step by identifier first.
        /// </summary>
        Boolean ValidateStep(Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Bounds for the kinetic LoopCount.
        /// </summary>
        void GetKineticLoopLimits(out int min, out int max);
        /// <summary>
        /// Bounds on well counts.
        /// </summary>
        void GetWellCountLimits(out int min, out int max);

        /// <summary>
        /// Control Visibility of Multi Point check box at the Measurement Step.
        /// </summary>
        /// <param name="stepId"></param>
        bool GetMultiPointControlVisibility(Guid stepId);

        /// <summary>
        /// Visibility of the equivalent-measurement control for the step.
        /// </summary>
        bool GetFluoroSpotEquivalentMeasurementControlVisibility(Guid stepId);

        /// <summary>
        /// Points across the well diameter for the step.
        /// </summary>
        int GetWellDiameterPointCount(Guid stepId);

        /// <summary>
        /// Gets the min and max values for the measure group size fields. 
        /// </summary>
        void GetMeasureGroupSizeLimits(out int min, out int max);

        /// <summary>
        /// Allowed movement values.
        /// </summary>
        IEnumerable<int> GetValidMovements();

        /// <summary>
        /// Gets the minimum and maximum Lag Times for the measurement step.
        /// </summary>
        /// <param name="min">Minimum supported Lag Time duration</param>
        /// <param name="max">Maximum supported Lag Time duration</param>
        /// <param name="isZeroAllowed">true if zero is a valid value for this step's lag time</param>
        /// <param name="stepId">the measurement step's Id</param>
        /// <param name="errors">error collection in a UI scenario (post validation scenerio)</param>
        /// <returns>true if successful</returns>
        bool GetLagTimeLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, Guid stepId, List<ValidationError> errors = null);
        /// <summary>
        /// Validates a value within the limits from GetLagTimeLimits.
        /// </summary>
        bool IsLagTimeValid(TimeSpan lagTime, Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Limits for the UI; they can differ from GetSamplingTimeLimits.
        /// </summary>
        bool GetSamplingTimeUILimits(out TimeSpan min, out TimeSpan max, Guid stepId);
        /// <summary>
        /// spinUp chooses the step size for increasing or decreasing.
        /// </summary>
        bool GetSamplingTimeSpinStepSize(out Int32 stepSize, Guid stepId, bool spinUp = false);
        /// <summary>
        /// Gets the minimum and maximum Sampling Times for the measurement step.
        /// </summary>
        /// <param name="min">Minimum supported Sampling Time duration</param>
        /// <param name="max">Maximum supported Sampling Time duration</param>
        /// <param name="isZeroAllowed">true if zero is a valid value for this step's Sampling Time</param>
        /// <param name="stepId">the measurement step's Id</param>
        /// <param name="errors">error collection in a UI scenario (post validation scenerio)</param>
        /// <returns>true if successful</returns>
        bool GetSamplingTimeLimits(out TimeSpan min, out TimeSpan max, out bool isZeroAllowed, Guid stepId, List<ValidationError> errors = null);
        /// <summary>
        /// The parameter is named lagTime but holds the sampling time.
        /// </summary>
        bool IsSamplingTimeValid(TimeSpan lagTime, Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Gets the minimum and maximum Filter Interval for the measurement step.
        /// </summary>
        /// <param name="min">Minimum supported Filter Interval duration</param>
        /// <param name="max">Maximum supported Filter Interval duration</param>
        /// <param name="isZeroAllowed">true if zero is a valid value for this step's Filter Interval</param>
        /// <param name="isApplicable">true if the Filter Interval parameters are applicable for this step</param>
        /// <param name="stepId">the measurement step's Id</param>
        /// <param name="errors">error collection in a UI scenario (post validation scenerio)</param>
        /// <returns>true if successful</returns>
        bool GetFilterIntervalLimits(out TimeSpan min, out TimeSpan max, out Boolean isZeroAllowed, out Boolean isApplicable, Guid stepId, List<ValidationError> errors = null);
        /// <summary>
        /// Validates against GetFilterIntervalLimits.
        /// </summary>
        bool IsFilterIntervalValid(TimeSpan filterInterval, Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Gets the minimum and maximum Well Interval for the measurement step.
        /// </summary>
        /// <param name="min">Minimum supported Well Interval duration</param>
        /// <param name="max">Maximum supported Well Interval duration</param>
        /// <param name="isZeroAllowed">true if zero is a valid value for this step's Well Interval</param>
        /// <param name="isApplicable">true if the Well Interval parameters are applicable for this step</param>
        /// <param name="stepId">the measurement step's Id</param>
        /// <param name="errors">error collection in a UI scenario (post validation scenerio)</param>
        /// <returns>true if successful</returns>
        bool GetWellIntervalLimits(out TimeSpan min, out TimeSpan max, out Boolean isZeroAllowed, out Boolean isApplicable, Guid stepId, List<ValidationError> errors = null);
        /// <summary>
        /// Validates against GetWellIntervalLimits.
        /// </summary>
        bool IsWellIntervalValid(TimeSpan wellInterval, Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Gets the minimum and maximum Kinetic Interval for the measurement step.
        /// </summary>
        /// <param name="min">Minimum supported Kinetic Interval duration</param>
        /// <param name="max">Maximum supported Kinetic Interval duration</param>
        /// <param name="isZeroAllowed">true if zero is a valid value for this step's Kinetic Interval</param>
        /// <param name="isApplicable">true if the Kinetic Interval parameters are applicable for this step</param>
        /// <param name="stepId">the measurement step's Id</param>
        /// <param name="errors">error collection in a UI scenario (post validation scenerio)</param>
        /// <returns>true if successful</returns>
        bool GetKineticIntervalLimits(out TimeSpan min, out TimeSpan max, out Boolean isZeroAllowed, out Boolean isApplicable,  Guid stepId, List<ValidationError> errors = null);
        /// <summary>
        /// Number of iterations of the kinetic step; false means it is not known.
        /// </summary>
        bool GetNumberOfKineticIterations(out Int32 num, Guid stepId);
        /// <summary>
        /// Estimated total time; false means there is no estimate.
        /// </summary>
        bool GetEstimatedTotalTime(out TimeSpan estimate, Guid stepId);
        /// <summary>
        /// Validates against GetKineticIntervalLimits.
        /// </summary>
        bool IsKineticIntervalValid(TimeSpan kineticInterval, Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Gets the minimum and maximum Group Interval for the measurement step.
        /// </summary>
        /// <param name="min">Minimum supported Group Interval duration</param>
        /// <param name="max">Maximum supported Group Interval duration</param>
        /// <param name="isZeroAllowed">true if zero is a valid value for this step's Group Interval</param>
        /// <param name="isApplicable">true if the Group Interval parameters are applicable for this step</param>
        /// <param name="stepId">the measurement step's Id</param>
        /// <param name="errors">error collection in a UI scenario (post validation scenerio)</param>
        /// <returns>true if successful</returns>
        bool GetGroupIntervalLimits(out TimeSpan min, out TimeSpan max, out Boolean isZeroAllowed, out Boolean isApplicable, Guid stepId, List<ValidationError> errors = null);
        /// <summary>
        /// Validates against GetGroupIntervalLimits.
        /// </summary>
        bool IsGroupIntervalValid(TimeSpan groupInterval, Guid stepId, List<ValidationError> errors);

        /// <summary>
        /// Gets the min, max Excitation and Emission wavelengths
        /// </summary>
        /// <param name="stepId"></param>
        /// <param name="excitationWavelengthMin"></param>
        /// <param name="excitationWavelengthMax"></param>
        /// <param name="emissionWavelengthMin"></param>
        /// <param name="emissionWavelengthMax"></param>
        /// <param name="stepWavelengthMin"></param>
        /// <param name="stepWavelengthMax"></param>
        void GetWaveLengthLimits(Guid stepId, out int excitationWavelengthMin, out int excitationWavelengthMax, out int emissionWavelengthMin, out int emissionWavelengthMax, out int stepWavelengthMin, out int stepWavelengthMax);

        /// <summary>
        /// Limits not tied to any step.
        /// </summary>
        void GetDelayIntegrationLimits(out Int32 delayMin, out Int32 delayMax, out Int32 integrationMin, out Int32 integrationMax);
        /// <summary>
        /// Limits for the given step.
        /// </summary>
        void GetDelayIntegrationLimits(Guid stepId, out Int32 delayMin, out Int32 delayMax, out Int32 integrationMin, out Int32 integrationMax);
        /// <summary>
        /// Checks delay and integration together, because each pair is checked as one.
        /// </summary>
        Boolean AreDelayAndIntegrationValid(Guid stepId, Int32 delay, Int32 integration, List<ValidationError> errors);
        /// <summary>
        /// Photometric wavelength check for the given step.
        /// </summary>
        bool IsPhotometricMultiWLWavelengthValid(Guid stepId, int excitationWavelength, List<ValidationError> errors);
        /// <summary>
        /// Checks the excitation and emission pair for fluorometric steps.
        /// </summary>
        Boolean AreFluorometricMultiWLWavelengthsValid(Guid stepId, Int32 excitationWavelength, Int32 emissionWavelength, List<ValidationError> errors);
        /// <summary>
        /// Checks the pair for TRF steps.
        /// </summary>
        Boolean AreTRFMultiWLWavelengthsValid(Guid stepId, Int32 excitationWavelength, Int32 emissionWavelength, List<ValidationError> errors);

        /// <summary>
        /// Path length correction for the step.
        /// </summary>
        bool IsPathLengthCorrectionAllowed(Guid stepId);

        /// <summary>
        /// One call returns every bound; read them only when it returns true.
        /// </summary>
        bool GetAlphaMeasurementTimeLimits(out TimeSpan excitationMin, out TimeSpan excitationMax, out TimeSpan delayMin, out TimeSpan delayMax, out TimeSpan integrationMin, out TimeSpan integrationMax);

        /// <summary>
        /// Whether optics can be chosen, not tied to a step.
        /// </summary>
        Boolean IsOpticsSelectable();
        /// <summary>
        /// Whether optics can be chosen for the step.
        /// </summary>
        Boolean IsOpticsSelectable(Guid stepId);

        /// <summary>
        /// True if any step uses bottom optics.
        /// </summary>
        Boolean IsBottomOpticsMeasurementsInCurrentProtocol();

        /// <summary>
        /// Diameter of a well in the current template.
        /// </summary>
        Decimal GetWellDiameter();

        /// <summary>
        /// Number of wells in the current template.
        /// </summary>
        Int32 GetNumberOfWellsInPlate();

        /// <summary>
        /// Gets the available Shake Speeds based on the given Shake force. A null Shake Force will result in getting the Shake Speed
        /// value for all Shake Forces.
        /// </summary>
        /// <param name="force">Shake Force</param>
        /// <returns>The available Shake Speed presets</returns>
        IList<Int32> GetAvailableShakeSpeedsRpm(Int32? force);

        /// <summary>
        /// Gets or sets the available shaking force (low, medium, high) selections for the given
        /// shake speed.
        /// </summary>
        /// <param name="shakeSpeedRPM">The shake-speed to consider</param>
        /// <param name="isLowSelectable">Reference value to indicate whether the low shaking force can be selected</param>
        /// <param name="isMediumSelectable">Reference value to indicate whether the medium shaking force can be selected</param>
        /// <param name="isHighSelectable">Reference value to indicate whether the high shaking force can be selected</param>
        /// <returns>True if any one of isLowSelectable, isMediumSelectable or the isHighSelectable is set to true.</returns>
        Boolean GetAvailableShakeForceSelections(Int32 shakeSpeedRPM, out Boolean isLowSelectable, out Boolean isMediumSelectable, out Boolean isHighSelectable);

        /// <summary>
        /// Gets default measurement order value
        /// </summary>
        /// <returns>default measurement order</returns>
        Nullable<Int32> GetDefaultMeasurementOrder();


        /// <summary>
        /// Gets the default area selection for the instrument model. Null is an acceptable answer too!
        /// </summary>
        /// <returns>The default area selection</returns>
        IEnumerable<WellLocation> GetDefaultAreaSelection();

        /// <summary>
        /// Regenerates all the static cache data.
        /// </summary>
        void RefreshRules();

        /// <summary>
        /// Initialized all members of a step to default values (typically called when a Step has just been created)
        /// </summary>
        void InitializeStep(ProtocolStep step);

        #region Dispense stuff

        /// <summary>
        /// acceptDefaultPositions lets default tip positions pass.
        /// </summary>
        bool IsValidTipPosition(uint dispenser, IProtocolStep dispenseStep, bool acceptDefaultPositions = true);

        /// <summary>
        /// Absolute limits with no priming correction; compare GetDispenseVolumeLimits.
        /// </summary>
        bool GetAbsoluteDispenseVolumeLimits(uint dispenser, out uint min, out uint max);

        /// <summary>
        /// Gets selected dispenser or default dispenser (not dispense) limits, and also corrects for virtual filling. Setting stepId = Guid.Empty or not specifying the stepId, results in absolute limits!
        /// </summary>
        /// <param name="dispenser">Dispenser number</param>
        /// <param name="min">min volume allowed</param>
        /// <param name="max">max volume allowed</param>
        /// <param name="stepId">Specify the stepId if you want to correct for Dispense priming volume</param>
        /// <returns></returns>
        bool GetDispenseVolumeLimits(uint dispenser, out uint min, out uint max, Guid stepId = new Guid());

        /// <summary>
        /// Largest volume one well can take.
        /// </summary>
        uint GetMaximumDispenseVolumeFromWell();

        /// <summary>
        /// mustHaveMeasurement makes the check stricter.
        /// </summary>
        bool CanDispenseStepHaveMeasurementIteration(System.Guid stepId, bool mustHaveMeasurement = false);

        /// <summary>
        /// Limits apply only when CanDispenseStepHaveMeasurementIteration returns true.
        /// </summary>
        bool GetDispenseStepMeasurementIterationLimits(System.Guid stepId, out uint min, out uint max, bool mustHaveMeasurement = false);


        #endregion

    }
}
