using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Public interface for instrument handling.
    /// </summary>
    public interface IInstrumentFacade : IFacade, IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs when the information of an instrument has been updated.
        /// </summary>
        event EventHandler<InstrumentInfoEventArgs> InstrumentInfoUpdate;

        /// <summary>
        /// Occurs when an instrument has been updated.
        /// </summary>
        event EventHandler<Instrument> InstrumentUpdated;

        /// <summary>
        /// Occurs when an instrument error has been received.
        /// </summary>
        event EventHandler<CommunicationMessageEventArgs> InstrumentError;

        /// <summary>
        /// Occurs when an instrument procedure event is sent from the instrument.
        /// </summary>
        event EventHandler<InstrumentProcedureEventArgs> InstrumentProcedure;

        /// <summary>
        /// Occurs when an instrument has been removed.
        /// </summary>
        event EventHandler<GenericEvent<string>> RemoveInstrumentEvent;

        /// <summary>
        /// Occurs when an instrument has been renamed.
        /// </summary>
        event EventHandler<GenericEvent<bool>> RenameInstrumentEvent;

        /// <summary>
        /// Occurs when an instrument has been fetched.
        /// </summary>
        event EventHandler<GenericEvent<Instrument>> GetInstrumentEvent;

        /// <summary>
        /// Occurs when the known instruments have been fetched.
        /// </summary>
        event EventHandler<GenericEvent<IEnumerable<Instrument>>> GetKnownInstrumentsEvent;

        /// <summary>
        /// Occurs when the connected instruments have been fetched.
        /// </summary>
        event EventHandler<GenericEvent<IEnumerable<InstrumentInfo>>> GetConnectedInstrumentsEvent;

        /// <summary>
        /// Occurs when a connection has been initialized.
        /// </summary>
        event EventHandler<GenericEvent<bool>> InitializeConnectionEvent;

        /// <summary>
        /// Occurs when a connection has been closed.
        /// </summary>
        event EventHandler<GenericEvent<bool>> CloseConnectionEvent;

        /// <summary>
        /// Occurs when an instrument procedure has been executed.
        /// </summary>
        event EventHandler<GenericEvent<bool>> ExecuteInstrumentProcedureEvent;

        /// <summary>
        /// Occurs when a reconnection to an instrument has been tried.
        /// </summary>
        event EventHandler<GenericEvent<bool>> TryInstrumentReconnectionEvent;

        /// <summary>
        /// Occurs when the instrument has aborted.
        /// </summary>
        event EventHandler<string> AbortFromInstrumentEvent;

        /// <summary>
        /// Occurs when the firmware of an instrument has to be updated.
        /// </summary>
        event EventHandler<FirmwareUpdateRequiredEventArgs> FirmwareUpdateRequiredEvent;

        #endregion

        #region Observables

        /// <summary>
        /// Gets the instrument responses together with the instrument serial number.
        /// </summary>
        IObservable<Tuple<string, IResponse>> Responses { get; }

        #endregion

        #region methods

        /// <summary>
        /// Removes the instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The serial number of the removed instrument.</returns>
        Task<string> RemoveInstrument(string serialNumber);

        /// <summary>
        /// Renames the instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="newName">The new name.</param>
        /// <returns>Could the instrument be renamed.</returns>
        Task<bool> RenameInstrument(string serialNumber, string newName);

        /// <summary>
        /// Gets the instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The instrument.</returns>
        Task<Instrument> GetInstrument(string serialNumber);

        /// <summary>
        /// Gets the known instruments.
        /// </summary>
        /// <returns>The known instruments.</returns>
        Task<IEnumerable<Instrument>> GetKnownInstruments();

        /// <summary>
        /// Gets the connected instruments.
        /// </summary>
        /// <returns>The connected instruments.</returns>
        Task<IEnumerable<InstrumentInfo>> GetConnectedInstruments();

        /// <summary>
        /// Sets whether the given id is interested in the instrument.
        /// </summary>
        /// <param name="id">The id of the interested party.</param>
        /// <param name="instrumentSerial">The instrument serial.</param>
        /// <param name="isInterested">if set to <c>true</c> the party is interested.</param>
        void SetInterestOnInstrument(Guid id, string instrumentSerial, bool isInterested);

        /// <summary>
        /// Determines whether anyone is interested in the instrument.
        /// </summary>
        /// <param name="instrumentSerial">The instrument serial.</param>
        /// <returns>True if there is any interest on the instrument.</returns>
        bool AnyInterestOnInstrument(string instrumentSerial);

        /// <summary>
        /// Executes the instrument procedure.
        /// </summary>
        /// <param name="instrumentSerial">The instrument serial.</param>
        /// <param name="procedure">The procedure.</param>
        /// <returns>Could the procedure be executed.</returns>
        Task<bool> ExecuteInstrumentProcedure(string instrumentSerial, IInstrumentProcedure procedure);

        /// <summary>
        /// Polls for instruments immediately.
        /// </summary>
        void PollNow();

        /// <summary>
        /// Initializes the connection.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Could the connection be initialized.</returns>
        Task<bool> InitializeConnection(string serialNumber);

        /// <summary>
        /// Closes the connection.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <param name="forceClose">if set to <c>true</c> the connection is closed by force.</param>
        /// <returns>Could the connection be closed.</returns>
        Task<bool> CloseConnection(string serialNumber, bool forceClose = false);

        /// <summary>
        /// Connects the simulator.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Could the simulator be connected.</returns>
        Task<bool> ConnectSimulator(string serialNumber);

        /// <summary>
        /// Gets the beam type of the instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>A tuple holding the result and the beam type</returns>
        Tuple<bool, BeamType> GetBeamType(string serialNumber);

        /// <summary>
        /// Aborts the instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Could we abort.</returns>
        Task<bool> Abort(string serialNumber);

        /// <summary>
        /// Tries to reconnect the instrument.
        /// </summary>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>Could the instrument be reconnected.</returns>
        Task<bool> TryInstrumentReconnection(string serialNumber);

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
