namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class PreExecutionCheckRequest
    /// </summary>
    public class PreExecutionCheckRequest
    {
        /// <summary>
        /// Gets or sets a value indicating whether to ask for the supported measurement methods.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ask measurement methods]; otherwise, <c>false</c>.
        /// </value>
        public bool AskMeasurementMethods { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ask for the installed tray code.
        /// </summary>
        /// <value>
        /// <c>true</c> to ask; false not to ask.
        /// </value>
        public bool AskTrayCode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ask for the luminometer module report.
        /// </summary>
        /// <value>
        /// <c>true</c> to ask for the module report; otherwise, <c>false</c>.
        /// </value>
        public bool AskLuminoModuleReport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether demand a lumino filter report.
        /// </summary>
        /// <value>
        /// <c>true</c> to ask for the lumino filters; otherwise, <c>false</c>.
        /// </value>
        public bool AskLuminoFilters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ask for the dispenser report.
        /// </summary>
        /// <value>
        /// <c>true</c> to ask for the dispenser report; otherwise, <c>false</c>.
        /// </value>
        public bool AskDispenserReport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ask for the primed dispenser.
        /// </summary>
        /// <value>
        /// <c>true</c> to ask; otherwise, <c>false</c>.
        /// </value>
        public bool AskPrimedDispensers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ask for the current instrument temparature.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ask temperature]; otherwise, <c>false</c>.
        /// </value>
        public bool AskTemperature { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to check plate sensing status.
        /// </summary>
        /// <value>
        /// true to check plate sensing status; otherwise, false.
        /// </value>
        public bool CheckPlateSensing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to ask for photometric filters.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ask photometric filters]; otherwise, <c>false</c>.
        /// </value>
        public bool AskPhotometricFilters { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to set plate moves parameters like plate acceleration.
        /// </summary>
        public bool SetPlateMoveParameters { get; set; }

        /// <summary>
        /// Gets or sets the plate acceleration.
        /// </summary>
        /// <value>
        /// The plate acceleration.
        /// </value>
        public uint PlateAcceleration { get; set; }

        /// <summary>
        /// Gets or sets the settle delay.
        /// </summary>
        /// <value>
        /// The settle delay.
        /// </value>
        public uint SettleDelay { get; set; }
    }
}
