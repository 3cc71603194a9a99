/*
 * Tests instrument identification, configuration queries, snapshots, and the procedures and
 * queries that run through an execution engine. ScriptedEngine stands in for the engine:
 * ExecuteInstrumentProcedure records the procedure and runs a test-supplied script. That script
 * may raise procedure events and responses on a separate task, and returns whether the engine
 * accepted the call. AbortingFacade stands in for the facade and raises its abort event only on
 * demand. Members the tests do not use either throw NotSupportedException or, for events, discard
 * their handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    /// <summary>
    /// The caller's execution engine, reduced to what the procedures use: it takes a procedure and answers with the
    /// events the test scripts.
    /// </summary>
    internal class ScriptedEngine : IExecutionEngine
    {
        /// <summary>
        /// Called with the engine and the procedure on each ExecuteInstrumentProcedure; its return
        /// value is the engine's answer.
        /// </summary>
        private readonly Func<ScriptedEngine, IInstrumentProcedure, bool> _script;

        public ScriptedEngine(Func<ScriptedEngine, IInstrumentProcedure, bool> script)
        {
            _script = script;
        }

        /// <summary>
        /// The last procedure passed in, kept so tests can check what was sent.
        /// </summary>
        public IInstrumentProcedure Executed { get; private set; }

        /// <summary>
        /// Fires InstrumentProcedure with the fixed serial 1510-042, the procedure type, the status
        /// and optional messages; with no subscriber nothing happens.
        /// </summary>
        public void Raise(InstrumentAsyncProcedures procedure, InstrumentProcedureStatus status, IEnumerable<string> messages = null)
        {
            InstrumentProcedure?.Invoke(this, new InstrumentProcedureEventArgs("1510-042", procedure, status, false, 0, messages));
        }

        /// <summary>
        /// Tests send the response between Started and CompletedSuccessfully, so it arrives before
        /// completion is reported.
        /// </summary>
        public void Respond(IResponse response)
        {
            NewResponse?.Invoke(this, new ResponseEventArgs { Response = response });
        }

        /// <summary>
        /// Records the procedure before running the script, so Executed is set even when the script
        /// refuses.
        /// </summary>
        public bool ExecuteInstrumentProcedure(IInstrumentProcedure procedure)
        {
            Executed = procedure;
            var accepted = _script(this, procedure);
            return accepted;
        }

        public event EventHandler<ResponseEventArgs> NewResponse;
        public event EventHandler<InstrumentProcedureEventArgs> InstrumentProcedure;
        /// <summary>
        /// Empty accessors: subscribing does nothing and these events never fire.
        /// </summary>
        public event EventHandler<CommunicationMessageEventArgs> CommunicationError { add { } remove { } }
        public event EventHandler<SessionExecutedEventArgs> SessionExecuted { add { } remove { } }
        public event EventHandler<ExecutionErrorEventArgs> ExecutionError { add { } remove { } }
        public event EventHandler<StringCommandEventArgs> SentCommand { add { } remove { } }
        public event EventHandler<UserActionEventArgs> UserAction { add { } remove { } }
        public event EventHandler<RunLogEventArgs> RunLogEvent { add { } remove { } }
        public event EventHandler<DurationWaitEventArgs> DurationWait { add { } remove { } }
        public event EventHandler<StepStartedEventArgs> StepStarted { add { } remove { } }
        public event EventHandler<StepEndedEventArgs> StepEnded { add { } remove { } }
        public event EventHandler<HandshakeDoneEventArgs> HandshakeDone { add { } remove { } }
        public event EventHandler<SessionAbortedEventArgs> SessionAborted { add { } remove { } }
        public event EventHandler<SessionAbortedEventArgs> QuitFromInstrument { add { } remove { } }
        public event EventHandler<SessionAbortedEventArgs> AbortFromInstrument { add { } remove { } }
        public event EventHandler<StepIterationChangedEventArgs> CurrentLoopIteration { add { } remove { } }
        public event EventHandler<InstrumentDomainModelUpdatedEventArgs> InstrumentDomainModelUpdatedEvent { add { } remove { } }
        /// <summary>
        /// Apart from Dispose, every member from here on throws NotSupportedException.
        /// </summary>
        public IProtocolRunner ProtocolRunner { get { throw new NotSupportedException(); } }
        public Instrument GetInstrument() { throw new NotSupportedException(); }
        public IInstrument GetActualInstrument() { throw new NotSupportedException(); }
        public void SetGenerateCommunicationsLog(bool onOff) { throw new NotSupportedException(); }
        public bool InitializeConnection() { throw new NotSupportedException(); }
        public void Disconnect() { throw new NotSupportedException(); }
        public bool CloseConnection() { throw new NotSupportedException(); }
        public void ExecuteImmediately(IInstrumentCommand command) { throw new NotSupportedException(); }
        public bool ExecuteSession(Session session, bool leavePlateInAfterExecution, decimal trayZHeight = 0, bool useOpticalResponseCorrection = false, bool checkPlateInserted = false) { throw new NotSupportedException(); }
        public bool Executing() { throw new NotSupportedException(); }
        public void HandleUserAction(IUserActionPackage userActionPackage) { throw new NotSupportedException(); }
        public void Abort(AbortType abortType, IResponse response = null) { throw new NotSupportedException(); }
        public void HandleConnectionLost() { throw new NotSupportedException(); }
        public bool IsConnected() { throw new NotSupportedException(); }
        public bool TakingCommands() { throw new NotSupportedException(); }
        public Guid GetCurrentStepId() { throw new NotSupportedException(); }
        public void PostHandshakeModelUpdate(Instrument instrumentFromDb) { throw new NotSupportedException(); }
        public void SendEak() { throw new NotSupportedException(); }
        public void AppShutDown() { throw new NotSupportedException(); }
        public bool HasSpecialShutdown() { throw new NotSupportedException(); }
        public void PauseExecution(bool pause) { throw new NotSupportedException(); }
        public bool HasPauseExecution() { throw new NotSupportedException(); }
        public void InstrumentDomainModelUpdated(Instrument instrumentFromDb) { throw new NotSupportedException(); }
        public Tuple<bool, BeamType> GetBeamType() { throw new NotSupportedException(); }
        public void WriteInstrumentLog(string msg, string direction = null) { throw new NotSupportedException(); }
        public void Dispose() { }
    }

    /// <summary>
    /// The caller's instrument facade, reduced to the abort event that the waiter listens to.
    /// </summary>
    internal class AbortingFacade : IInstrumentFacade
    {
        public event EventHandler<string> AbortFromInstrumentEvent;

        /// <summary>
        /// Tests expect only an abort carrying the waiter's own serial to complete it.
        /// </summary>
        public void RaiseAbort(string serial)
        {
            AbortFromInstrumentEvent?.Invoke(this, serial);
        }

        public event EventHandler<InstrumentInfoEventArgs> InstrumentInfoUpdate { add { } remove { } }
        public event EventHandler<Instrument> InstrumentUpdated { add { } remove { } }
        public event EventHandler<CommunicationMessageEventArgs> InstrumentError { add { } remove { } }
        public event EventHandler<InstrumentProcedureEventArgs> InstrumentProcedure { add { } remove { } }
        public event EventHandler<GenericEvent<string>> RemoveInstrumentEvent { add { } remove { } }
        public event EventHandler<GenericEvent<bool>> RenameInstrumentEvent { add { } remove { } }
        public event EventHandler<GenericEvent<Instrument>> GetInstrumentEvent { add { } remove { } }
        public event EventHandler<GenericEvent<IEnumerable<Instrument>>> GetKnownInstrumentsEvent { add { } remove { } }
        public event EventHandler<GenericEvent<IEnumerable<InstrumentInfo>>> GetConnectedInstrumentsEvent { add { } remove { } }
        public event EventHandler<GenericEvent<bool>> InitializeConnectionEvent { add { } remove { } }
        public event EventHandler<GenericEvent<bool>> CloseConnectionEvent { add { } remove { } }
        public event EventHandler<GenericEvent<bool>> ExecuteInstrumentProcedureEvent { add { } remove { } }
        public event EventHandler<GenericEvent<bool>> TryInstrumentReconnectionEvent { add { } remove { } }
        public event EventHandler<FirmwareUpdateRequiredEventArgs> FirmwareUpdateRequiredEvent { add { } remove { } }
        public event EventHandler<ExceptionEvent> ExceptionCaught { add { } remove { } }
        public event EventHandler<bool> IsActiveChanged { add { } remove { } }
        /// <summary>
        /// Only AbortFromInstrumentEvent is live. Of the other members, IsActive, IsWorking,
        /// CancelTasks and Dispose do nothing harmful, and the rest throw.
        /// </summary>
        public IObservable<Tuple<string, IResponse>> Responses { get { throw new NotSupportedException(); } }
        public bool IsActive { get; set; }
        public bool IsWorking { get { return false; } }
        public void CancelTasks() { }
        public Task<string> RemoveInstrument(string serialNumber) { throw new NotSupportedException(); }
        public Task<bool> RenameInstrument(string serialNumber, string newName) { throw new NotSupportedException(); }
        public Task<Instrument> GetInstrument(string serialNumber) { throw new NotSupportedException(); }
        public Task<IEnumerable<Instrument>> GetKnownInstruments() { throw new NotSupportedException(); }
        public Task<IEnumerable<InstrumentInfo>> GetConnectedInstruments() { throw new NotSupportedException(); }
        public void SetInterestOnInstrument(Guid id, string instrumentSerial, bool isInterested) { throw new NotSupportedException(); }
        public bool AnyInterestOnInstrument(string instrumentSerial) { throw new NotSupportedException(); }
        public Task<bool> ExecuteInstrumentProcedure(string instrumentSerial, IInstrumentProcedure procedure) { throw new NotSupportedException(); }
        public void PollNow() { throw new NotSupportedException(); }
        public Task<bool> InitializeConnection(string serialNumber) { throw new NotSupportedException(); }
        public Task<bool> CloseConnection(string serialNumber, bool forceClose = false) { throw new NotSupportedException(); }
        public Task<bool> ConnectSimulator(string serialNumber) { throw new NotSupportedException(); }
        public Tuple<bool, BeamType> GetBeamType(string serialNumber) { throw new NotSupportedException(); }
        public Task<bool> Abort(string serialNumber) { throw new NotSupportedException(); }
        public Task<bool> TryInstrumentReconnection(string serialNumber) { throw new NotSupportedException(); }
        public string GetTranslatedErrorMessage(string instrumentSerial, int errorCode, bool isWarning = true, bool isError = false) { throw new NotSupportedException(); }
        public void Dispose() { }
    }

    public class InstrumentTests
    {
        [Fact]
        public void IdentificationByProductIdAndName()
        {
            // Lookups by product id, by id plus name, and by type Id are expected to agree. The
            // name is matched without regard to case, as the lower-case and mixed-case forms show.
            Assert.Equal("Multiskan GO", InstrumentIdentification.GetInstrumentType(1510).Name);
            Assert.Equal(InstrumentIdentification.FLUOROSKAN_FL_ID, InstrumentIdentification.GetInstrumentType(374, "fluoroskanfl").Id);
            Assert.Equal(InstrumentIdentification.GetInstrumentType(1510), InstrumentIdentification.GetInstrumentType(InstrumentIdentification.MULTISKAN_GO_ID));
            Assert.Equal("Multiskan GO", InstrumentIdentification.GetInstrumentName(1510));
            Assert.Equal("Fluoroskan FL", InstrumentIdentification.GetInstrumentName(374, "FluoroskanFL"));
            // GetProduct joins the product id and the name without spaces with an underscore, and
            // GetProductId and GetProductName split that text back.
            Assert.Equal("1510_MultiskanGO", InstrumentIdentification.GetProduct(1510));
            Assert.Equal(1510, InstrumentIdentification.GetProductId("1510_MultiskanGO"));
            Assert.Equal("MultiskanGO", InstrumentIdentification.GetProductName("1510_MultiskanGO"));
            // For product 374 the name tells the types apart: the type found for one name does not
            // match the product text with the other name.
            Assert.True(InstrumentIdentification.IsSameInstrumentType(InstrumentIdentification.GetInstrumentType(374, "Fluoroskan"), "374_Fluoroskan"));
            Assert.False(InstrumentIdentification.IsSameInstrumentType(InstrumentIdentification.GetInstrumentType(374, "Fluoroskan"), "374_FluoroskanFL"));

            // For each listed id, the identifier maps back to the same id, also with every &
            // removed.
            foreach (short pid in new short[] { 1510, 1530, 1540, 357, 3020, 392 })
            {
                var identifier = InstrumentIdentification.GetInstrumentIdentifier(pid);
                Assert.Equal(pid, InstrumentIdentification.GetProductIdByName(identifier));
                Assert.Equal(pid, InstrumentIdentification.GetProductIdByName(identifier.Replace("&", string.Empty)));
            }
            // Unknown names give 0.
            Assert.Equal(0, InstrumentIdentification.GetProductIdByName("Unknown"));

            // Two lookups give separate objects, so changing other leaves type alone and the diff
            // holds only ProductId.
            var type = InstrumentIdentification.GetInstrumentType(1510);
            var other = InstrumentIdentification.GetInstrumentType(1510);
            other.ProductId = 1530;
            Assert.Single(type.Diff(other), p => p.Name == "ProductId");
        }

        [Fact]
        public void ConfigurationQueriesRulesAndCapability()
        {
            // The test instrument is expected to be photometric, with dispenser 1 only and
            // excitation filters 405 and 620 in the measurement module.
            var instrument = TestSession.NewInstrument();
            Assert.Equal(MeasurementTechnologyTypes.PhotometricFilter, instrument.GetMeasurementTechnologyTypes());
            Assert.Equal(1u, instrument.GetDispenserParameters().Single().Dispenser);
            Assert.True(instrument.IsDispenserInstalled(1));
            Assert.False(instrument.IsDispenserInstalled(2));
            Assert.Equal(new[] { 405, 620 }, instrument.GetFilters(InstrumentModuleType.MeasurementModule, FilterContainerType.ExcitationContainer).Select(f => f.Wavelength).ToArray());
            Assert.Contains("Dispenser", instrument.GetModuleDisplayNames());
            Assert.Contains("Plate chamber", instrument.GetModuleDisplayNames());

            // Capability answers from the instrument it wraps: photometric measurement is valid,
            // fluorometric below-plate is not.
            var capability = new Capability(instrument);
            Assert.True(capability.IsValidMeasurementMethod(MeasurementMethods.PhotometricMeasurement));
            Assert.False(capability.IsValidMeasurementMethod(MeasurementMethods.FluorometricBelowPlate));
            Assert.Equal(new[] { 1 }, capability.GetDispensers().ToArray());
            Assert.Equal(2, capability.GetFilters(InstrumentModuleType.MeasurementModule, FilterContainerType.ExcitationContainer).Count);

            // With module 1's TipType cleared, reading dispenser parameters throws. ToList forces
            // the sequence so the exception surfaces inside the assert.
            instrument.InstrumentModules[1].TipType = null;
            Assert.ThrowsAny<Exception>(() => instrument.GetDispenserParameters().ToList());
            // Adding the luminometric flag to module 0 adds Luminometric to the display names, so
            // the names follow the current flags.
            instrument.InstrumentModules[0].MeasurementTechnologyTypes |= MeasurementTechnologyTypes.LuminometricFilter;
            Assert.Contains("Luminometric", instrument.GetModuleDisplayNames());
        }

        [Fact]
        public void SnapshotReplaceAndExtraSettings()
        {
            var instrument = TestSession.NewInstrument();
            // A snapshot gets a new Id and new module Ids but shares the plate adapter, plate
            // carrier and instrument type objects by reference.
            var snapshot = instrument.CreateSnapShot();
            Assert.True(snapshot.IsSnapshot);
            Assert.NotEqual(instrument.Id, snapshot.Id);
            Assert.Empty(snapshot.InstrumentModules.Select(m => m.Id).Intersect(instrument.InstrumentModules.Select(m => m.Id)));
            Assert.Same(instrument.InstrumentModules[2].PlateAdapter, snapshot.InstrumentModules[2].PlateAdapter);
            Assert.Same(instrument.InstrumentModules[2].PlateCarrier, snapshot.InstrumentModules[2].PlateCarrier);
            Assert.Same(instrument.InstrumentType, snapshot.InstrumentType);

            // The change is written back with UpdateExtraSettings and then read again.
            var settings = instrument.GetExtraSettings();
            settings.GasControlOxygenLevel = 5;
            instrument.UpdateExtraSettings(settings);
            Assert.Equal(5, instrument.GetExtraSettings().GasControlOxygenLevel);

            var replacement = TestSession.NewInstrument();
            replacement.Name = "Renamed";
            replacement.IncubatorSetTemperature = 370;
            // ReplaceWith copies the replacement's name and incubator temperature and clears
            // ExtraSettings. It is expected to take the replacement's own module objects, ending
            // with three modules.
            instrument.ReplaceWith(replacement);
            Assert.Equal("Renamed", instrument.Name);
            Assert.Equal(370, instrument.IncubatorSetTemperature);
            Assert.Null(instrument.ExtraSettings);
            Assert.Contains(replacement.InstrumentModules[0], instrument.InstrumentModules);
            Assert.Contains(replacement.InstrumentModules[1], instrument.InstrumentModules);
            Assert.Equal(3, instrument.InstrumentModules.Count);
        }

        [Fact]
        public async Task ProceduresReportTheEngineOutcome()
        {
            // Sets dispenser 1 to 500 and leaves the speed at its default.
            var prime = new PrimeProcedure(new Dictionary<uint, uint> { { 1, 500 } }, default(DispensingSpeedSelection));
            // The script raises Started and then CompletedSuccessfully on another task, so
            // ExecuteInstrumentProcedure can return true without waiting for them.
            var completed = new ScriptedEngine((engine, procedure) =>
            {
                Task.Run(() =>
                {
                    engine.Raise(procedure.Procedure, InstrumentProcedureStatus.Started);
                    engine.Raise(procedure.Procedure, InstrumentProcedureStatus.CompletedSuccessfully);
                });
                return true;
            });
            var executor = new InstrumentProcedureExecutor(prime);
            // Success follows the completed status. The engine received the prime procedure
            // itself, with its dispenser values intact.
            Assert.True((await executor.GetData(completed)).Success);
            Assert.Equal(InstrumentAsyncProcedures.Prime, completed.Executed.Procedure);
            Assert.Equal(500u, ((PrimeProcedure)completed.Executed).DispenserParameters[1]);

            var failed = new ScriptedEngine((engine, procedure) =>
            {
                Task.Run(() =>
                {
                    engine.Raise(procedure.Procedure, InstrumentProcedureStatus.Started);
                    engine.Raise(procedure.Procedure, InstrumentProcedureStatus.Failed, new[] { "jammed" });
                });
                return true;
            });
            // A Failed status gives Success false and passes the event's messages through.
            var failure = await new InstrumentProcedureExecutor(new InstrumentProcedure(InstrumentAsyncProcedures.PlateOut)).GetData(failed);
            Assert.False(failure.Success);
            Assert.Equal(new[] { "jammed" }, failure.Messages);

            var refused = new ScriptedEngine((engine, procedure) => false);
            // When the engine refuses the procedure, GetData yields null instead of a result.
            Assert.Null(await executor.GetData(refused));

            var filters = new DefineFiltersProcedure();
            // Both the added and the deleted filter are kept in the procedure. The deletion is
            // expected to carry wavelength 0 and to come first.
            filters.AddFilter(3, 450, 10, "new", DateTime.UtcNow, FilterContainerType.ExcitationContainer);
            filters.DeleteFilter(3, 10, "old", DateTime.UtcNow, FilterContainerType.ExcitationContainer);
            Assert.Equal(new uint[] { 0, 450 }, filters.GetFilters().Select(f => f.Wavelength).ToArray());
            Assert.Equal(InstrumentAsyncProcedures.DefineFilters, filters.Procedure);

            // Built with null, the procedure has no PowerSave; the checks use == against null and
            // != against a new PowerSave.
            var powerSave = new ExtraDataUpdateProcedure(null).PowerSave;
            Assert.True(powerSave == null);
            Assert.True(powerSave != new PowerSave());
        }

        [Fact]
        public async Task TemperatureQueryReadsTheEngineResponse()
        {
            var engine = new ScriptedEngine((e, procedure) =>
            {
                Task.Run(() =>
                {
                    e.Raise(procedure.Procedure, InstrumentProcedureStatus.Started);
                    // The response carries both temperatures; the plate template type decides
                    // which one the query reads.
                    e.Respond(new BaseResponse { CommandType = CommandType.Temperature, HasData = true, IncubatorTemperature = 37.5, CuvetteTemperature = 25.0 });
                    e.Raise(procedure.Procedure, InstrumentProcedureStatus.CompletedSuccessfully);
                });
                return true;
            });
            var query = new TemperatureInstrumentQuery(PlateTemplateType.MicroPlate);
            Assert.Equal(37.5, (await query.GetData(engine)).Data);
            // A refusing engine gives null.
            Assert.Null(await query.GetData(new ScriptedEngine((e, procedure) => false)));
            // The same engine is reused, so its script runs again for this query, which reads the
            // cuvette temperature.
            Assert.Equal(25.0, (await new TemperatureInstrumentQuery(PlateTemplateType.Cuvette).GetData(engine)).Data);
            Assert.Equal(InstrumentAsyncProcedures.GetTemperature, engine.Executed.Procedure);
        }

        /// <summary>
        /// Lowers TimeOut to 1 so a wait with no matching abort ends soon.
        /// </summary>
        private class QuickAbortWaiter : AbortWaiter
        {
            public QuickAbortWaiter(string serial, IInstrumentFacade facade) : base(serial, facade)
            {
                TimeOut = 1;
            }
        }

        [Fact]
        public async Task AbortWaiterIsReadyOnlyForItsSerial()
        {
            var facade = new AbortingFacade();
            // Ready starts first and the abort is raised after a short delay, so the waiter is
            // already listening when the event fires.
            var waiting = new QuickAbortWaiter("1510-042", facade).Ready();
            await Task.Delay(100);
            facade.RaiseAbort("1510-042");
            Assert.True(await waiting);

            var other = new QuickAbortWaiter("1510-042", facade).Ready();
            await Task.Delay(100);
            // An abort for another serial does not complete the waiter, which ends with false once
            // the shortened timeout passes.
            facade.RaiseAbort("3020-001");
            Assert.False(await other);
        }
    }
}
