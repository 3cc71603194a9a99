using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Public interface for instrument handling.
    /// </summary>
    public interface IInstrumentService : IApplicationService, IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs when the information of an instrument has been updated.
        /// </summary>
        event EventHandler<InstrumentInfoEventArgs> InstrumentInfoUpdate;

        /// <summary>
        /// Occurs when an instrument error has been received.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> InstrumentError;

        /// <summary>
        /// Occurs when an instrument procedure event is sent from the instrument.
        /// </summary>
        event EventHandler<InstrumentProcedureEventArgs> InstrumentProcedure;

        /// <summary>
        /// Occurs when an instrument has been updated.
        /// </summary>
        event EventHandler<Instrument> InstrumentUpdated;

        /// <summary>
        /// Occurs when the instrument has aborted.
        /// </summary>
        event EventHandler<string> AbortFromInstrument;

        /// <summary>
        /// Occurs when the firmware of an instrument has to be updated.
        /// </summary>
        event EventHandler<FirmwareUpdateRequiredEventArgs> FirmwareUpdateRequired;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instrument responses together with the instrument serial number.
        /// </summary>
        IObservable<Tuple<string, IResponse>> Responses { get; }

        /// <summary>
        /// Gets the available instruments.
        /// </summary>
        IEnumerable<InstrumentInfo> AvailableInstruments { get; }

        #endregion

        #region methods

        /// <summary>
        /// Gets the instruments.
        /// </summary>
        /// <param name="includeModules">if set to <c>true</c> the modules are included.</param>
        /// <param name="includeSnapshots">if set to <c>true</c> the snapshots are included.</param>
        /// <returns>The instruments.</returns>
        IEnumerable<Instrument> GetInstruments(bool includeModules = false, bool includeSnapshots = false);

        /// <summary>
        /// Sets the generate instrument communications log.
        /// </summary>
        /// <param name="onOff">if set to <c>true</c> logging will be done.</param>
        void SetGenerateInstrumentCommunicationsLog(bool onOff);

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <returns>The instrument.</returns>
        Instrument GetInstrument(string serial);

        /// <summary>
        /// Updates the instrument.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        /// <param name="updateAutoPrime">if set to <c>true</c> the auto prime is updated.</param>
        /// <returns>Could the instrument be updated.</returns>
        bool UpdateInstrument(Instrument instrument, bool updateAutoPrime);

        /// <summary>
        /// Removes the instrument.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        void RemoveInstrument(string serial);

        /// <summary>
        /// Adds an instrument manually.
        /// </summary>
        /// <param name="instrument">The instrument.</param>
        void ManualAddInstrument(Instrument instrument);

        /// <summary>
        /// Renames the instrument.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <param name="newName">The new name.</param>
        void RenameInstrument(string serial, string newName);

        /// <summary>
        /// Determines whether an engine exists for the instrument.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <returns>True if an engine exists.</returns>
        bool HasEngine(string serial);

        /// <summary>
        /// Gets the existing engine.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <param name="markAsBusy">if set to <c>true</c> the engine is marked as busy.</param>
        /// <returns>The execution engine.</returns>
        IExecutionEngine GetExistingEngine(string serial, bool markAsBusy = false);

        /// <summary>
        /// Initializes the connection.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Could the connection be initialized.</returns>
        bool InitializeConnection(string serialNumber);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <param name="forceClose">if set to <c>true</c> the connection is closed by force.</param>
        /// <returns>Could the connection be closed.</returns>
        bool CloseConnection(string serial, bool forceClose);

        /// <summary>
        /// Executes the instrument procedure.
        /// </summary>
        /// <param name="instrumentSerialNumber">The instrument serial number.</param>
        /// <param name="procedure">The procedure.</param>
        /// <returns>Could the procedure be executed.</returns>
        bool ExecuteInstrumentProcedure(string instrumentSerialNumber, IInstrumentProcedure procedure);

        /// <summary>
        /// Polls for instruments immediately.
        /// </summary>
        void PollNow();

        /// <summary>
        /// Connects the simulator.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <returns>Could the simulator be connected.</returns>
        bool ConnectSimulator(string serial);

        /// <summary>
        /// Releases the engine.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        /// <returns>Could the engine be released.</returns>
        bool ReleaseEngine(string serial);

        /// <summary>
        /// Aborts the instrument.
        /// </summary>
        /// <param name="serial">The instrument serial.</param>
        void Abort(string serial);

        /// <summary>
        /// Starts polling for instruments.
        /// </summary>
        void StartPolling();

        /// <summary>
        /// Tries to reconnect the instrument.
        /// </summary>
        /// <param name="instrumentSerial">The instrument serial.</param>
        void TryInstrumentReconnection(string instrumentSerial);

        /// <summary>
        /// Gets the translated error message for the given error code.
        /// </summary>
        /// <param name="instrumentSerial">The instrument serial.</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="isWarning">is the code is set with a warning bit</param>
        /// <param name="isError">is the code is set with an error bit</param>
        /// <returns>The translated error message.</returns>
        string GetTranslatedErrorMessage(string instrumentSerial, int errorCode, bool isWarning = true, bool isError = false);

        #endregion
    }
}
