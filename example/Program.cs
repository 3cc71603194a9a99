/*
 * Builds a complete in-memory measurement session and walks it through the domain library's main
 * services. An instrument with one photometric module and one dispenser and a two-plate 96-well
 * layout become a Session. A ProtocolManager, using the StepCreator and ReaderRules below, edits
 * the session's protocol. A SessionTracker records the difference from a copy taken before the
 * edit. An EntityPersistor writes the session to a temporary file and a second persistor reads it
 * back. The run ends by formatting two result values and stepping a RunLayout through the plate
 * queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain.FileSerialization;
using Brimerel.MIP.Platform.Domain.Security;
using Brimerel.MIP.Reader.Domain;

namespace Brimerel.MIP.Platform.Domain.Example
{
    /// <summary>
    /// The caller's step creator: plain protocol and result steps.
    /// </summary>
    internal class StepCreator : IDomainStepCreator
    {
        /// <summary>
        /// Only the type and the name are used; the area selection and measure group size are not
        /// kept. Each step gets a fresh Guid, and a null name falls back to the enum name of the
        /// type.
        /// </summary>
        public ProtocolStep CreateProtocolStep(StepType protocolStepType, IEnumerable<WellLocation> defaultAreaSelection, string name = null, int measureGroupSize = 1)
        {
            return new ProtocolStep { Id = Guid.NewGuid(), Type = protocolStepType, Name = name ?? protocolStepType.ToString() };
        }

        /// <summary>
        /// Like CreateProtocolStep, but the parent is kept on the step, so a result step can hang
        /// under another step.
        /// </summary>
        public ResultStep CreateResultStep(StepType resultStepType, string name = null, Step parent = null)
        {
            return new ResultStep { Id = Guid.NewGuid(), Type = resultStepType, Name = name ?? resultStepType.ToString(), Parent = parent };
        }
    }

    /// <summary>
    /// The caller's protocol rules: the base rules with the plate's well count and an empty default selection.
    /// </summary>
    internal class ReaderRules : ProtocolRulesBase
    {
        /// <summary>
        /// The capability object is built from the session's own instrument, so the rules describe
        /// whichever modules that instrument lists.
        /// </summary>
        public ReaderRules(Session session) : base(session)
        {
            InstrumentCapability = new InstrumentCapabilityBase(session.Instrument);
        }

        public override int GetNumberOfWellsInPlate()
        {
            // Reads the well count of the layout's default template, not of any single plate.
            return CurrentSession.PlateLayout.DefaultPlateTemplate.WellCount;
        }

        public override IEnumerable<WellLocation> GetDefaultAreaSelection()
        {
            // A new empty list on every call, so no well is preselected for new steps.
            return new List<WellLocation>();
        }
    }

    /// <summary>
    /// The caller's part of the plate queue of a run.
    /// </summary>
    internal class RunLayout : LayoutData
    {
        /// <summary>
        /// Starts out null; nothing in this program sets it.
        /// </summary>
        public override List<Point2D> CurrentArea { get; set; }
    }

    internal static class Program
    {
        private static int Main()
        {
            // 1. A session: an instrument with a photometric filter module and a dispenser, a 96-well layout with samples.
            var filters = new FilterContainer { Id = Guid.NewGuid(), Type = FilterContainerType.ExcitationContainer, Shape = FilterContainerShape.Wheel, NumSlots = 6 };
            // The wheel has six slots but only slot 1 is filled, with a single 450 nm filter.
            filters.Filters.Add(new Filter { Id = Guid.NewGuid(), Name = "450 nm", Wavelength = 450, Position = 1 });
            // The module declares both a measurement technology and a measurement method of the
            // photometric kind. Those two flags are what the ReaderRules capability object has to
            // go on.
            var photometer = new InstrumentModule { Id = Guid.NewGuid(), InstrumentModuleType = InstrumentModuleType.MeasurementModule, MeasurementTechnologyTypes = MeasurementTechnologyTypes.PhotometricFilter, MeasurementMethods = MeasurementMethods.PhotometricMeasurement };
            photometer.FilterContainers.Add(filters);
            // The second module is a dispenser with number 1, which the IsDispenserInstalled(1)
            // call in the console output asks about.
            var instrument = new Instrument
            {
                Id = Guid.NewGuid(), Name = "Reader", SerialNumber = "1510-042", InstrumentType = InstrumentIdentification.GetInstrumentType(1510),
                InstrumentModules = new List<InstrumentModule> { photometer, new InstrumentModule { Id = Guid.NewGuid(), InstrumentModuleType = InstrumentModuleType.Dispenser, Dispenser = 1 } }
            };
            // 12 columns by 8 rows make the 96 wells named in the template.
            var template = new PlateTemplate { Id = Guid.NewGuid(), Name = "96 wells", Type = PlateTemplateType.MicroPlate, WellCountX = 12, WellCountY = 8 };
            var layout = new PlateLayout { Id = Guid.NewGuid(), DefaultPlateTemplate = template };
            // Both plates share the one template, with plate numbers 1 and 2.
            for (var number = 1; number <= 2; number++)
            {
                var plate = new Plate { Id = Guid.NewGuid(), Name = "Plate " + number, PlateNumber = number, PlateTemplate = template };
                // The wells are created before any lookup, so GetWell further down has wells to
                // find.
                plate.CreateWells();
                layout.Plates.Add(plate);
            }
            var sample = new Sample { Id = Guid.NewGuid(), Name = "Serum 1" };
            foreach (var well in new[] { "A1", "A2" })
            {
                // Wells A1 and A2 of the first plate both get a replicate of the same sample
                // object.
                layout.Plates[0].GetWell(new WellCoordinate(well)).Replicate = new ReaderReplicate { Id = Guid.NewGuid(), Sample = sample };
            }
            // The protocol starts empty, with only an Id, and the ProtocolManager fills it in
            // place.
            var session = new Session { Id = Guid.NewGuid(), Name = "Example.skax", CreationTime = DateTime.UtcNow, Instrument = instrument, PlateLayout = layout, Protocol = new Protocol { Id = Guid.NewGuid() } };
            Console.WriteLine("Session {0}: {1} {2}, dispenser 1 installed: {3}", session.Name, instrument.InstrumentType.Name, instrument.SerialNumber, instrument.IsDispenserInstalled(1));
            Console.WriteLine("Layout: {0} plates of {1} wells, samples: {2}", layout.Plates.Count, template.GetWellCount(), string.Join(", ", layout.GetAllSamples().Select(s => s.Name)));

            // 2. A protocol: a kinetic loop with a measurement inside, copied and pasted after itself.
            var saved = session.Copy(false);
            var editor = new ProtocolManager(new StepCreator());
            // The session's protocol and its rules are handed to the editor before any AddStep, so
            // the added steps land in that protocol.
            editor.EditProtocol(session.Protocol, new ReaderRules(session));
            var loop = editor.AddStep(StepType.KineticLoop, "Kinetic loop");
            // Passing the loop as the parent makes the measurement a child of the loop rather than
            // a top-level step.
            editor.AddStep(StepType.PhotometricFilterMeasurementStep, "Absorbance 450 nm", loop);
            editor.Copy(loop);
            // The returned Id is that of the pasted copy; the listing below uses it to mark that
            // step.
            var pasted = editor.PasteCopiedStep(Guid.Empty, loop);
            // Children sort under their parent's order number. Because OrderBy is stable, a parent
            // and its children, which share a key, keep their order in the step list.
            foreach (var step in session.Protocol.ProtocolSteps.OrderBy(s => s.Parent == null ? s.OrderNumber : s.Parent.OrderNumber))
            {
                Console.WriteLine("Protocol step: {0}{1} ({2})", step.Parent == null ? "" : "  ", step.Name, step.Id == pasted ? "pasted copy" : step.Type.ToString());
            }

            // 3. The change recorded in the audit trail, signed by the user, and read back verified.
            var user = new User { Id = Guid.NewGuid(), FullName = "Ann Analyst", DomainName = "LAB\\ann", Sid = "S-1-5-21-1001" };
            // The public key is derived from the generated secure key, so the two always belong
            // together.
            user.SecureKey = CryptoProvider.GetEncryptedUserKeys();
            user.PublicKey = CryptoProvider.GetPublicUserKey(user.SecureKey);
            // The saved copy was taken with Copy(false), keeping every Id. The tracker can
            // therefore match each entity of the edited session with its earlier state.
            var tracker = new SessionTracker(user, saved, session, "Protocol built", true);
            session.AddAuditTrailSession(tracker.AuditTrail);
            foreach (var entry in session.GetAuditTrailSessions())
            {
                Console.WriteLine("Audit trail: {0} by {1}, {2} added, {3} changed, verified: {4}", entry.ActionType, entry.UserDomainName, entry.AddedFieldCount, entry.ChangedFieldCount, entry.Verified);
            }

            // 4. The session stored in a keyed entity store and read back by a second store.
            var file = Path.Combine(Path.GetTempPath(), "mip-example-" + Guid.NewGuid().ToString("N") + ".xml");
            var store = new EntityPersistor<Session>();
            // The session is handed in as the initial content, keyed by its Id.
            store.Initialize(file, null, 1, 1, false, Guid.NewGuid(), new[] { session });
            // Polls at most 100 times with a 50 ms sleep, about 5 seconds in all, for the file to
            // appear before the store is disposed.
            for (var i = 0; i < 100 && !File.Exists(file); i++)
            {
                Thread.Sleep(50);
            }
            store.Dispose();
            var reader = new EntityPersistor<Session>();
            // No initial items are given here, so whatever GetItem returns must come from the
            // file.
            reader.Initialize(file, null, 1, 1, false, Guid.NewGuid());
            reader.Dispose();
            var loaded = reader.GetItem(session.Id);
            Console.WriteLine("Stored and read back: {0} with {1} protocol steps", loaded.Name, loaded.Protocol.ProtocolSteps.Count);
            // The temporary file has a fresh Guid in its name, so each run writes and removes its
            // own file.
            File.Delete(file);

            // 5. A formatted result value and the plate queue of the run.
            Console.WriteLine("Result 0.0012345 with 3 significant digits: {0}", ResultFormatter.Format(0.0012345, 3, CalculatedDataNumberFormatType.Absolute));
            Console.WriteLine("Result 1234.5678 with 2 decimals: {0}", ResultFormatter.Format(1234.5678, 2, CalculatedDataNumberFormatType.Relative));
            var run = new RunLayout();
            // The run's plate queue is filled from the layout's plates.
            run.InitializeLayoutData(layout);
            LayoutData.PlateMoveResult move;
            do
            {
                // Results are produced through ToPlateMoveResult's mapping. WasLastPlate matches
                // QueueState.WasLastItem, the move after the queue ran empty, during which
                // QueueStateMachine keeps the current item.
                move = run.MoveNextPlateIdToCurrentPlateId();
                Console.WriteLine("Plate queue: {0}, current plate {1}, {2} queued", move, layout.GetPlate(run.CurrentPlateId).Name, run.GetQueuedPlates().Count());
            }
            while (move != LayoutData.PlateMoveResult.WasLastPlate);
            // The exit code is 0 only when the read-back protocol has exactly four steps, and 1
            // for any other count.
            return loaded.Protocol.ProtocolSteps.Count == 4 ? 0 : 1;
        }
    }
}
