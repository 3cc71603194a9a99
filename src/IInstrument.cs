using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Exposes the instrumentation properties
    /// </summary>
    public interface IInstrument : IDisposable
    {
        /// <summary>
        /// Occurs when a new command has been sent.
        /// </summary> 
        event EventHandler<StringCommandEventArgs> SentCommand;

        /// <summary>
        /// Occurs when a new response has been received.
        /// </summary> 
        event EventHandler<CommunicationMessageEventArgs> NewResponse;

        /// <summary>
        /// Occurs when when a communication error occurs.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> CommunicationError;

        /// <summary>
        /// Occurs when a hand shake has been done
        /// </summary>
        event EventHandler<HandshakeDoneEventArgs> HandshakeDone;

        /// <summary>
        /// Occurs when a protocol specific instrument procedure event is sent from the instrument.
        /// </summary>
        event EventHandler<InstrumentProcedureEventArgs> InstrumentProcedure;

        #region Properties

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>The serial number.</value>
        string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the hand shake sucess flag.
        /// </summary>
        /// <value>The hand shake Success flag</value>
        InstrumentCompatibility Compatibility { get; }

        /// <summary>
        /// Gets or sets the minimum supported FW version.
        /// </summary>
        /// <value>The minimum supported FW version.</value>
        Version MinimumSupportedFWVersion { get; }

        /// <summary>
        /// Gets or sets the current FW version.
        /// </summary>
        /// <value>The current FW version.</value>
        Version CurrentFWVersion { get; }
        
        /// <summary>
        /// Gets or sets the major version.
        /// </summary>
        /// <value>The major version.</value>
        uint MajorVersion { get; set; }

        /// <summary>
        /// Gets or sets the minor version.
        /// </summary>
        /// <value>The minor version.</value>
        uint MinorVersion { get; set; }

        /// <summary>
        /// Gets or sets the build.
        /// </summary>
        /// <value>The build.</value>
        uint Build { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instrument is temperature logging required.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instrument is temperature logging required; otherwise, <c>false</c>.
        /// </value>
        bool IsTemperatureLoggingRequired { get; }

        /// <summary>
        /// Gets the incubator temperature.
        /// </summary>
        /// <value>The incubator temperature.</value>
        double IncubatorTemperature { get; }

        /// <summary>
        /// Gets a value indicating whether connected.
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Tell all the session handlers whether the instrument is acting on a command or is idle and is able to take sequential commands
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is waiting; otherwise, <c>false</c>.
        /// </value>
        bool TakingCommands { get; set; }

        /// <summary>
        /// Gets the beam type.
        /// </summary>
        /// <value>The beam type.</value>
        BeamType Beam { get; }

        /// <summary>
        /// Gets the communication.
        /// </summary>
        /// <value>The communication.</value>
        IInstrumentCommunication Communication { get; }

        /// <summary>
        /// Holds id the instrument has given any general messages.
        /// </summary>
        /// <value>
        /// The collection of instrument messages.
        /// </value>
        IEnumerable<string> InstrumentMessages { get; }

        /// <summary>
        /// Gets the status codes we got from the instruemnt befor the Instrument instance
        /// is approved by the handshake.
        /// </summary>
        /// <value>
        /// The status codes.
        /// </value>
        IEnumerable<int> InstrumentCompletionStatusCodes { get; }

        /// <summary>
        /// Holds the latest plate tray code if the instrument has send any 
        /// </summary>
        /// <value>
        /// The plate tray code.
        /// </value>
        uint PlateTrayCode { get; }

        /// <summary>
        /// Query if spectral sensitivity correction is on or not.
        /// </summary>
        bool IsSpectralSensitivityCorrectionOn { get; }

        /// <summary>
        /// Gets whether plate is In or Out of the instrument.
        /// </summary>
        /// <remarks>Only used for Magellan legacy Plate handling system based on SOP.</remarks>
        bool IsPlateIn { get; }

        /// <summary>
        /// Exporses if waste wells have been inserted in order to do optical response correction.
        /// </summary>
        bool IsWasteWellsInserted { get; }

        /// <summary>
        /// MIP-2027
        /// Determins whether the Instrument needs a special method to reach the state of 
        /// handhsake during initialization.
        /// Eg: Need to open the door after sending command to move to the Hello screen.
        /// </summary>
        /// <value>
        /// <c>true</c> if instrument has a special process to reach the handhsake state; otherwise, <c>false</c>.
        /// </value>
        bool HasSpecialShutdown { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the state of the hand shake.
        /// </summary>
        /// <param name="success">if the hand shake was successful</param>
        /// <param name="hasError">if set to <c>true</c> if the instrument has errors.</param>
        /// <param name="errorCode">if the hasError <c>true</c> error code from inatrument.</param>
        /// <param name="errorMessage">if set to <c>true</c> [error message] holds the message.</param>
        void SetHandshakeDone(
            bool success = true, bool hasError = false, int errorCode = 0, string errorMessage = null);

        /// <summary>
        /// Connects to instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="sendErrorEvent">if set to <c>true</c> send out error event</param>
        /// <returns>
        ///   <c>true</c> if the connection was successful; otherwise, <c>false</c>.
        /// </returns>
        bool Connect(string serialNumber = "", bool sendErrorEvent = true);

        /// <summary>
        /// Disconnects from instrument.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Request the communication specific abort feature.
        /// </summary>
        /// <returns>
        /// true, if the abort can be performed. false, if the abort is not supported.
        /// </returns>
        bool Abort();

        /// <summary>
        /// Sets the generate communications log.
        /// </summary>
        /// <param name="onOff">If set to <c>true</c>, log file will be generated.</param>
        void SetGenerateCommunicationsLog(bool onOff);

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="command">The command.</param>
        void SendCommand(string command);

        /// <summary>
        /// Gets the instrument information.
        /// </summary>
        Instrument GetInstrument();

        /// <summary>
        /// Saves the given instrument message.
        /// </summary>
        /// <param name="msg">The instrtument message.</param>
        void AddInstrumentMessage(string msg);

        /// <summary>
        /// Clears all the instrument messages.
        /// </summary>
        void ClearInstrumentMessages();

        /// <summary>
        /// Handles the instruemtn completion status codes.
        /// </summary>
        /// <param name="code">The given completion status code</param>
        void AddInstrumentStatusCode(int code);

        /// <summary>
        /// Clears all the instruemtn status codes
        /// </summary>
        void ClearInstrumentStatusCodes();

        /// <summary>
        /// Instruments the asynchronous procedure start.
        /// </summary>
        /// <param name="procedure"></param>
        void InstrumentAsyncProcedureStart(InstrumentAsyncProcedures procedure);

        /// <summary>
        /// Instruments the procedure progress.
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="isError"></param>
        /// <param name="completionStatusCode">The instrument completion status code.</param>
        void InstrumentAsyncProcedureeProgress(InstrumentAsyncProcedures procedure, bool isError, int completionStatusCode);

        /// <summary>
        /// Instruments the asynchronous procedure done.
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="isError">if set to <c>true</c> [is error].</param>
        /// <param name="completionStatusCode">The instrument completion status code.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="reportDatas">The collection of report data</param>
        void InstrumentAsyncProcedureDone(InstrumentAsyncProcedures procedure, bool isError, int completionStatusCode, string errorMessage, IList<ReportData> reportDatas);

        /// <summary>
        /// Gets the machinespecific dispenser parameters.
        /// Is XML element from IncubatorCapabilities.xml or Magellan.xml
        /// </summary>
        /// <returns>The dispenser parameters.</returns>
        IEnumerable<IDispenserParameters> GetDispenserParameters();

        /// <summary>
        /// Determines whether the given dispenser is installed or not.
        /// </summary>
        /// <param name="dispenser">The dispenser.</param>
        /// <returns>
        /// 	<c>true</c> if the dispenser is installed; otherwise, <c>false</c>.
        /// </returns>
        bool IsDispenserInstalled(uint dispenser);

        /// <summary>
        /// Tells what dispensers havev bene primed so far
        /// </summary>
        /// <returns>A collection of primed dispensers</returns>
        IEnumerable<uint> GetPrimedDispensers();

        /// <summary>
        /// MIP-1846; Performs the post handshake model update by merging user recorded data 
        /// in DB with the default capabilites in the instrument driver mdoel.
        /// </summary>
        /// <param name="instrumentFromDb">The instrument from database.</param>
        /// <returns>
        /// True if the instrument capabilties have been modified.
        /// </returns>
        bool PostHandshakeModelUpdate(Instrument instrumentFromDb);

        /// <summary>
        /// Gets the error message for the given error code.
        /// </summary>
        /// <param name="errorCode">Error code Is set by Firmware</param>
        /// <param name="isError">is the code is set with an error bit</param>
        /// <param name="isWarning">is the code is set with a warning bit</param>
        /// <param name="prefix">Is prefix like Err:45 required</param>
        /// <returns>The error message for the instrument for the given code.</returns>
        string GetErrorMessage(int errorCode, bool isError, bool isWarning, bool prefix = true);

        /// <summary>
        /// Writes message to the instrument log
        /// </summary>
        /// <param name="direction">If the message is for, the instrument i.e; "->" or for the instrument i.e; "<-"</param>
        /// <param name="message">the message to write</param>
        /// <param name="serialNumber">Optional paramter to use specific instrumnet serial in case of data services</param>
        void WriteToLog(string direction, string message, string serialNumber = "");
        #endregion
    }
}
