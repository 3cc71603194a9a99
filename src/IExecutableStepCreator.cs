using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Creating executable step from protocol step.
    /// </summary>
    public interface IExecutableStepCreator
    {
        /// <summary>
        /// Gets the disprenser parameters to be fetched by the instrument's XML configuration.
        /// </summary>
        /// <value>
        /// The dispenser parameters.
        /// </value>
        IEnumerable<IDispenserParameters> DispenserParameters { get; }

        /// <summary>
        /// Set the plate specific layout.
        /// </summary>
        /// <param name="plateData">The method well plate.</param>
        void SetLayout(LayoutData plateData);

        /// <summary>
        /// Set the plate moving speed.
        /// </summary>
        /// <param name="plateAcceleration">The plate acceleration.</param>
        /// <param name="useSettleDelay">if set to <c>true</c> [use settle delay].</param>
        /// <param name="defaultSettleDelay">The default settle delay.</param>
        void SetPlateMoveParameters(uint plateAcceleration, bool useSettleDelay, TimeSpan defaultSettleDelay);

        /// <summary>
        /// Set the measurement order
        /// </summary>
        /// <param name="executionOrder">The execution order.</param>
        /// <remarks>This property will be removed as this source is a protocol step property in future releases. (MIPBUG-1914)</remarks>
        void SetMeasurementOrder(int executionOrder);

        /// <summary>
        /// Set the well interval
        /// </summary>
        /// <param name="wellInterval">The well interval.</param>
        /// <remarks>This property will be removed as this source is a protocol step property in future releases. (MIPBUG-1914)</remarks>
        void SetWellInterval(TimeSpan? wellInterval);

        /// <summary>
        /// Set the Dispenser parameters and Autoprime feature for the nect execution of steps
        /// </summary>
        /// <param name="dispenserParameters">Collection of IDispenserParameters</param>
        /// <param name="autoPrimeVolumeSetting">Autoprime volume</param>
        void SetDispenserParameters(IEnumerable<IDispenserParameters> dispenserParameters, AutoPrimeVolume autoPrimeVolumeSetting);

        /// <summary>
        /// Set the height of the tray adapter installed in the reader
        /// </summary>
        /// <param name="trayZHeight">THe tray adapter Height</param>
        void SetCurrentPlateAdapterHeight(decimal trayZHeight);

        /// <summary>
        /// Creates A protocol substep for the loops. Can be more than one if the current step is a subtype of Measurement.
        /// </summary>
        /// <param name="domainStep">The domain step.</param>
        /// <param name="defaultTimer">The default timer.</param>
        /// <param name="currentIteration">Denotes which iteration(loop) of the step is being performed</param>
        /// <returns>Created executable step.</returns>
        IExecutableStep CreateExecutableStep(IProtocolStep domainStep, uint defaultTimer, uint currentIteration = 0);

        /// <summary>
        /// Create an executable step for loops
        /// </summary>
        /// <param name="measurementStep"></param>
        /// <param name="defaultTimer"></param>
        /// <param name="kineticLoopStep"></param>
        /// <param name="wellLoopStep"></param>
        /// <param name="dispenseSteps"></param>
        /// <returns></returns>
        IExecutableStep CreateExecutableLoopStep(IProtocolStep measurementStep, uint defaultTimer,
            IProtocolStep kineticLoopStep = null, IProtocolStep wellLoopStep = null, IEnumerable<IProtocolStep> dispenseSteps = null);

        /// <summary>
        /// Creates an executable step to handle user interaction
        /// </summary>
        /// <param name="message">The user interaction message.</param>
        /// <param name="timeExpired">if set to <c>true</c> timer is set as wait criteria.</param>
        /// <param name="timeExpiredOrUserAction">if set to <c>true</c> [time expired or user action].</param>
        /// <param name="userAction">if set to <c>true</c> [user action].</param>
        /// <param name="wait">The wait.</param>
        /// <param name="addEntryToRunLog">Should the step be more prominent in the logging</param>
        /// <returns>Created executable user interaction step.</returns>
        IExecutableStep CreateExecutableUserInteractionStep(string message, bool timeExpired, bool timeExpiredOrUserAction, bool userAction, TimeSpan wait, bool addEntryToRunLog = true);

        /// <summary>
        /// Creates executable steps for initialization of the instrument and the session.
        /// </summary>
        /// <param name="defaultTimer">The default timer.</param>
        /// <param name="useOpticalResponseCorrection">Optical Response Correction</param>
        /// <param name="isIncubatorInstalled">Is Incubatior installed</param>
        /// <param name="isGasInstalled">Is Gas installed</param>
        /// <returns>Created executable step.</returns>
        IEnumerable<IExecutableStep> CreateInitStep(uint defaultTimer, bool useOpticalResponseCorrection = false, bool isIncubatorInstalled = true, bool isGasInstalled = true);

        /// <summary>
        /// Creates executable steps for finalization of the protocol.
        /// </summary>
        /// <param name="defaultTimer">The default timer.</param>
        /// <param name="isIncubatorInstalled">Is Incubatior installed</param>
        /// <param name="isGasInstalled">Is Gas installed</param>
        /// <returns>Created executable step.</returns>
        IExecutableStep CreateProtocolFinalizationStep(uint defaultTimer, bool isIncubatorInstalled = true, bool isGasInstalled = false);

        /// <summary>
        /// Creates the plate in step.
        /// </summary>
        /// <param name="defaultTimer">Default maximum time to wait for command reply.</param>
        /// <param name="checkPlateInserted">Should plate insertion be checked before moving plate in, for plate detection based on SOP</param>
        /// <returns> A step to move the plarte into the insturment</returns>
        IExecutableStep CreatePlateInStep(uint defaultTimer, bool checkPlateInserted = false);

        /// <summary>
        /// Creates the plate out step.
        /// </summary>
        /// <param name="defaultTimer">Default maximum time to wait for command reply.</param>
        /// <returns> A step to move the plarte into the insturment</returns>
        IExecutableStep CreatePlateOutStep(uint defaultTimer);

        /// <summary>
        /// Creates the background shake step.
        /// </summary>
        /// <param name="domainStep">The domain step.</param>
        /// <param name="onOff">if set to <c>true</c> the background shaking is turn on.</param>
        /// <param name="defaultTimer">Default maximum time to wait for command reply.</param>
        /// <returns>Step for background shaking instructions.</returns>
        IExecutableStep CreateBackgroundShakeStep(IProtocolStep domainStep, bool onOff, uint defaultTimer);

        /// <summary>
        /// Create a protocol wait step.
        /// </summary>
        /// <param name="domainStep"></param>
        /// <param name="start"></param>
        /// <param name="wait"></param>
        /// <param name="timer"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        IExecutableStep CreateWaitStep(IProtocolStep domainStep, bool start, bool wait, uint timer, TimeSpan time);

        /// <summary>
        /// Creates the plate automatic calibration step.
        /// </summary>
        /// <param name="defaultTimer">The default timer.</param>
        /// <param name="autoCalibrationOn">Automatic calibration flag</param>
        /// <param name="childSteps">The ProtocolSteps which need to be executed with automatic calibration.</param>
        /// <param name="calibrate">Calibrate(True) or revert calibration(False)</param>
        /// <returns> A step to calibrate the plate</returns>
        IExecutableStep CreateAutoCalibrationStep(uint defaultTimer, bool autoCalibrationOn, IEnumerable<IProtocolStep> childSteps = null, bool calibrate = false);
    }
}
