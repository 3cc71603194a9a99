using System;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Response interface containing feedback information from the execution
    /// </summary>
    public interface IResponse 
    {
        /// <summary>
        /// Gets or sets the command unique identifier
        /// </summary>
        Guid CommandId { get; set; }

        /// <summary>
        /// Gets or sets the CommandType corresponding to this feedback
        /// </summary>
        CommandType CommandType { get; set; }

        /// <summary>
        /// Gets or sets the command as a readable string
        /// </summary>
        String CommandString { get; set; }

        /// <summary>
        /// Gets or sets the command identifier
        /// </summary>
        Int32 RequestId { get; set; }

        /// <summary>
        /// Gets or sets the command's answer as a readable string
        /// </summary>
        String ResponseString { get; set; }

        /// <summary>
        /// Gets or sets the incubator temperature
        /// </summary>
        Double IncubatorTemperature { get; set; }

        /// <summary>
        /// Gets or sets the heater temperature
        /// </summary>
        Double CuvetteTemperature { get; set; }

        /// <summary>
        /// Gets or sets the current O2 level
        /// </summary>
        Nullable<Decimal> OxygenLevel { get; set; }

        /// <summary>
        /// Gets or sets the current CO2 level
        /// </summary>
        Nullable<Decimal> CarbonDioxideLevel { get; set; }

        /// <summary>
        /// Gets or sets whether the instrument sent data through the response
        /// </summary>
        Boolean HasData { get; set; }

        /// <summary>
        /// Gets or sets if the instrument is only info
        /// </summary>
        Boolean IsOnlyInfo { get; set; }

        /// <summary>
        /// Gets or sets whether this response indicates that batch is still runnining
        /// </summary>
        Boolean IsExecuting { get; set; }

        /// <summary>
        /// Gets or sets whether this response indicates that batch has been completed.
        /// </summary>
        Boolean IsCompleted { get; set; }
        
        /// <summary>
        /// Gets or sets whether this response indicates that instrument had an error and needs a response
        /// </summary>
        Boolean IsError { get; set; }

        /// <summary>
        /// Indicates if the waiting is a warning
        /// </summary>
        Boolean IsWarning { get; set; }

        /// <summary>
        /// Gets or sets the if there is a user action needed from the instrument
        /// </summary>
        Boolean IsUserActionEvent { get; set; }

        /// <summary>
        /// Gets the  of the step that waits
        /// </summary>
        Guid PauseStepId { get; set; }

        /// <summary>
        /// Gets or sets whether the event is plate change event (Verification only)
        /// </summary>
        Boolean IsPlateChangeEvent { get; set; }

        /// <summary>
        /// Gets the next plate to be read
        /// </summary>
        Guid PlateId { get; set; }

        /// <summary>
        /// Gets or Sets whether the event is beam validation event( Verification only)
        /// </summary>
        Boolean IsBeamValidationEvent { get; set; }

        /// <summary>
        /// 
        /// </summary>
        BeamType Beam { get; set; }

        /// <summary>
        /// Gets or sets the status code of a completed batch
        /// </summary>
        Int32 CompletionStatusCode { get; set; }

        /// <summary>
        /// 
        /// </summary>
        IMeasurementData MeasurementData { get; set; }

        /// <summary>
        /// 
        /// </summary>
        IRunLogData RunLogData { get; set; }

        /// <summary>
        /// Gets or sets the step event code for the execution response
        /// </summary>
        StepEvent StepEv { get; set; }

        /// <summary>
        /// Gets or sets time at which the response was received (could also be added in the ResultProcessor)
        /// </summary>
        DateTime TimeStamp { get; set; }

    }
}
