namespace Brimerel.MIP.Platform.Domain
{
    using System;

    /// <summary>
    /// Defines a response of an instrument.
    /// </summary>
    public class BaseResponse : IResponse
    {
        /// <summary>
        /// Gets or sets the command id.
        /// </summary>
        public Guid CommandId { get; set; }
        /// <summary>
        /// Gets or sets the type of the command.
        /// </summary>
        public CommandType CommandType { get; set; }
        /// <summary>
        /// Gets or sets the command string.
        /// </summary>
        public string CommandString { get; set; }
        /// <summary>
        /// Gets or sets the request id.
        /// </summary>
        public int RequestId { get; set; }
        /// <summary>
        /// Gets or sets the response string.
        /// </summary>
        public string ResponseString { get; set; }
        /// <summary>
        /// Gets or sets the incubator temperature.
        /// </summary>
        public double IncubatorTemperature { get; set; }
        /// <summary>
        /// Gets or sets the cuvette temperature.
        /// </summary>
        public double CuvetteTemperature { get; set; }
		/// <summary>
        /// Gets or sets the oxygen level.
        /// </summary>
		public decimal? OxygenLevel { get; set; }
		/// <summary>
		/// Gets or sets the carbon dioxide level.
		/// </summary>
		public decimal? CarbonDioxideLevel { get; set; }
		/// <summary>
        /// Gets or sets a value indicating whether there is a next response available.
        /// </summary>
        public bool HasData { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the response is only informational.
        /// </summary>
        public bool IsOnlyInfo { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the command is still executing.
        /// </summary>
        public bool IsExecuting { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the command execution is completed.
        /// </summary>
        public bool IsCompleted { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the command execution ended with an error.
        /// </summary>
        public bool IsError { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the command execution ended with a warning.
        /// </summary>
        public bool IsWarning { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether there is a user action.
        /// </summary>
        public bool IsUserActionEvent { get; set; }
        /// <summary>
        /// Gets or sets the pause step id.
        /// </summary>
        public Guid PauseStepId { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether a plate change is needed.
        /// </summary>
        public bool IsPlateChangeEvent { get; set; }
        /// <summary>
        /// Gets or sets the plate id.
        /// </summary>
        public Guid PlateId { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether a beam validation is still needed.
        /// </summary>
        public bool IsBeamValidationEvent { get; set; }
        /// <summary>
        /// Gets or sets the beam.
        /// </summary>
        public BeamType Beam { get; set; }
        /// <summary>
        /// Gets or sets the completion status code.
        /// </summary>
        public int CompletionStatusCode { get; set; }
        /// <summary>
        /// Gets or sets the measurement data.
        /// </summary>
        public IMeasurementData MeasurementData { get; set; }
        /// <summary>
        /// Gets or sets the run log data.
        /// </summary>
        public IRunLogData RunLogData { get; set; }

        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        public StepEvent StepEv { get; set; }

        /// <summary>
        /// Gets or sets the time stamp this response was received.
        /// </summary>
        public DateTime TimeStamp { get; set; }
    }
}
