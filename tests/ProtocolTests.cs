/*
 * Exercises protocol and result editing with xUnit through small test versions of the parts a
 * caller supplies. StepCreator makes bare steps, Capability wraps an instrument and forwards error
 * texts to an optional provider, ProtocolRules and ResultRules narrow the rule bases to a session,
 * and Texts with ErrorTexts supply one error description. Each test starts from
 * TestSession.NewSession, opens the protocol in a ProtocolManager through Editor and sometimes in
 * a ResultManager as well. It then checks step trees, ordering, copy and cut, rules, validation
 * messages, pre-execution checks, run-log CSV and execution-log texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    /// <summary>
    /// The caller's parts: a step creator, a rules subclass and an instrument capability, as small as the jobs need.
    /// </summary>
    internal class StepCreator : IDomainStepCreator
    {
        /// <summary>
        /// Ignores the area selection and group size, gives each step a fresh Id, and uses the type
        /// name when no name is passed.
        /// </summary>
        public ProtocolStep CreateProtocolStep(StepType protocolStepType, IEnumerable<WellLocation> defaultAreaSelection, string name = null, int measureGroupSize = 1)
        {
            return new ProtocolStep { Id = Guid.NewGuid(), Type = protocolStepType, Name = name ?? protocolStepType.ToString() };
        }

        /// <summary>
        /// Same pattern for result steps, keeping whatever parent is passed.
        /// </summary>
        public ResultStep CreateResultStep(StepType resultStepType, string name = null, Step parent = null)
        {
            return new ResultStep { Id = Guid.NewGuid(), Type = resultStepType, Name = name ?? resultStepType.ToString(), Parent = parent };
        }
    }

    internal class Capability : InstrumentCapabilityBase
    {
        /// <summary>
        /// Null unless the constructor is given a provider. GetErrorMessage dereferences it, so
        /// only the execution-log test, which passes one, reads error messages.
        /// </summary>
        private readonly IErrorProvider _errors;

        public Capability(Instrument instrument, IErrorProvider errors = null) : base(instrument)
        {
            _errors = errors;
        }

        /// <summary>
        /// Adds a fixed instrument label and serial text, which the execution-log test expects at
        /// the start of each formatted message.
        /// </summary>
        public override string GetErrorMessage(int errorCode, bool isError, bool isWarning, bool prefix = true)
        {
            return _errors.GetErrorMessage(errorCode, isError, isWarning, "Multiskan&GO", "1510-042", prefix);
        }
    }

    internal class ProtocolRules : ProtocolRulesBase
    {
        public ProtocolRules(Session session) : base(session)
        {
            // Built from the session's instrument without an error provider.
            InstrumentCapability = new Capability(session.Instrument);
        }

        public override int GetNumberOfWellsInPlate()
        {
            // Reads the first plate's template, so the session needs at least one plate.
            // ValidationErrorsAreFormattedFully swaps in a 1536-well template to raise the
            // well-range error.
            return CurrentSession.PlateLayout.Plates[0].PlateTemplate.WellCount;
        }

        public override IEnumerable<WellLocation> GetDefaultAreaSelection()
        {
            return new List<WellLocation>();
        }

        /// <summary>
        /// Validation is the base CanHaveProtocolStep check alone, which adds its findings to
        /// errors.
        /// </summary>
        public override bool ValidateStep(IProtocolStep step, List<ValidationError> errors)
        {
            return CanHaveProtocolStep(step, errors);
        }
    }

    internal class ResultRules : ResultRulesBase
    {
        public ResultRules(Session session) : base(session)
        {
        }

        public override bool CanHaveThisAsChild(IEnumerable<StepType> parents, StepType child, IEnumerable<StepType> grandChildren = null)
        {
            // With no parents only root result types are allowed. Under any parent the type must
            // not be a root type and must be among the available types.
            return parents == null ? child.IsResultRootStepType() : !child.IsResultRootStepType() && GetAvailableStepTypes().Contains(child);
        }
    }

    internal class Texts : ResourceManager
    {
        /// <summary>
        /// Returns a description for exactly one resource key and null for every other name.
        /// </summary>
        public override string GetString(string name)
        {
            return name == "REP_ErrorLogDescriptionCode_7" ? "Lamp failure" : null;
        }
    }

    internal class ErrorTexts : ErrorProviderBase
    {
        /// <summary>
        /// An error provider backed by Texts, so code 7 is the only code with a description.
        /// </summary>
        public ErrorTexts() : base(new Texts())
        {
        }
    }

    public class ProtocolTests
    {
        /// <summary>
        /// The editing calls in the tests go through the manager returned here, after EditProtocol
        /// has bound it to the session's protocol and rules.
        /// </summary>
        private static ProtocolManager Editor(Session session)
        {
            var manager = new ProtocolManager(new StepCreator());
            manager.EditProtocol(session.Protocol, new ProtocolRules(session));
            return manager;
        }

        /// <summary>
        /// Names of the steps under the given parent, or of the root steps when the parent is null,
        /// sorted by OrderNumber.
        /// </summary>
        private static IEnumerable<string> Names(Protocol protocol, Step parent = null)
        {
            return protocol.ProtocolSteps.Where(s => s.Parent == parent).OrderBy(s => s.OrderNumber).Select(s => s.Name);
        }

        [Fact]
        public void ProtocolManagerBuildsAndReordersSteps()
        {
            var session = TestSession.NewSession();
            var editor = Editor(session);
            // AddStep takes a type and a name, then optionally a parent id and a previous sibling.
            // Measure goes inside the loop, and shake is a root step placed after the loop.
            var loop = editor.AddStep(StepType.KineticLoop, "Loop");
            var measure = editor.AddStep(StepType.PhotometricFilterMeasurementStep, "Measure", loop);
            var shake = editor.AddStep(StepType.Shake, "Shake", Guid.Empty, loop);
            Assert.NotEqual(Guid.Empty, measure);
            // A shake inside a kinetic loop is refused with Guid.Empty, and a result-only type
            // throws ArgumentException.
            Assert.Equal(Guid.Empty, editor.AddStep(StepType.Shake, "Inner shake", loop));
            Assert.Throws<ArgumentException>(() => editor.AddStep(StepType.KineticReduction));

            editor.SetName(measure, "Absorbance");
            Assert.Equal("Absorbance", editor.GetStep(measure).Name);
            editor.MoveUp(shake);
            Assert.Equal(new[] { "Shake", "Loop" }, Names(session.Protocol));
            editor.MoveDown(shake);
            Assert.Equal(new[] { "Loop", "Shake" }, Names(session.Protocol));
            // Shake cannot move into the loop, but pause can move to root level right after the
            // loop.
            Assert.False(editor.MoveStep(shake, loop));
            var pause = editor.AddStep(StepType.Pause, "Pause");
            Assert.True(editor.MoveStep(pause, Guid.Empty, loop));
            Assert.Equal(new[] { "Loop", "Pause", "Shake" }, Names(session.Protocol));
            // For pause itself, Item1 is null and Item2 is the pause. Starting from shake, Item1
            // is the pause placed before it.
            var bracket = session.Protocol.SearchBracket(pause, StepType.Pause);
            Assert.Null(bracket.Item1);
            Assert.Equal(pause, bracket.Item2.Id);
            Assert.Equal(pause, session.Protocol.SearchBracket(shake, StepType.Pause).Item1.Id);

            // Deleting the loop also removes measure, which leaves two root steps.
            editor.DeleteStep(loop);
            Assert.Equal(new[] { "Pause", "Shake" }, session.Protocol.ProtocolSteps.OrderBy(s => s.OrderNumber).Select(s => s.Name));
        }

        [Fact]
        public void CopyPasteGivesNewIdsAndCutPasteMovesTheSameSteps()
        {
            var session = TestSession.NewSession();
            var editor = Editor(session);
            var loop = editor.AddStep(StepType.KineticLoop, "Loop");
            var measure = editor.AddStep(StepType.PhotometricFilterMeasurementStep, "Measure", loop);
            var original = session.Protocol.ProtocolSteps.ToList();
            var results = new ResultManager(new StepCreator());
            results.EditProtocol(session.Protocol, new ResultRules(session));
            // The blank-subtraction result hangs off measure; the cut and paste below must carry
            // it along.
            var blank = results.AddStep(StepType.BlankSubtraction, "Blank", measure);

            // Copy and paste inserts a second loop after the original, with new ids for it and its
            // child, while measure keeps its original parent.
            editor.Copy(loop);
            var pasted = editor.PasteCopiedStep(Guid.Empty, loop);
            Assert.NotEqual(Guid.Empty, pasted);
            Assert.Equal(4, session.Protocol.ProtocolSteps.Count);
            Assert.Equal(4, session.Protocol.ProtocolSteps.Select(s => s.Id).Distinct().Count());
            var pastedChild = session.Protocol.ProtocolSteps.Single(s => s.Parent != null && s.Parent.Id == pasted);
            Assert.Equal("Measure", pastedChild.Name);
            Assert.Same(original[0], editor.GetStep(measure).Parent);

            // Cut removes the loop, its child and their result step. Pasting after the copy
            // restores the same objects, and the result step is still attached to the original
            // measure.
            editor.Cut(loop);
            Assert.Equal(2, session.Protocol.ProtocolSteps.Count);
            Assert.Empty(session.Protocol.ResultSteps);
            editor.PasteCutStep(Guid.Empty, pasted);
            Assert.Equal(new[] { "Loop", "Loop" }, Names(session.Protocol));
            Assert.Same(original[1], editor.GetStep(measure));
            Assert.Same(original[0], editor.GetStep(measure).Parent);
            Assert.Same(original[1], session.Protocol.ResultSteps.Single(s => s.Id == blank).Parent);

            // Once pasted, the cut buffer is empty, so a further PasteCutStep adds nothing and the
            // test still counts five steps in all.
            Assert.False(editor.CanPasteCutStep());
            editor.PasteCutStep();
            Assert.Equal(5, session.Protocol.Steps.Count());
        }

        [Fact]
        public void ResultManagerAddsResultStepsWhereRulesAllow()
        {
            var session = TestSession.NewSession();
            var editor = Editor(session);
            var measure = editor.AddStep(StepType.PhotometricFilterMeasurementStep, "Measure");
            var results = new ResultManager(new StepCreator());
            results.EditProtocol(session.Protocol, new ResultRules(session));

            // Passing measure as the parent attaches the result step to it, while a root type
            // added without a parent gets a null parent.
            var blank = results.AddStep(StepType.BlankSubtraction, "Blanked", measure);
            Assert.Same(editor.GetStep(measure), results.GetStep(blank).Parent);
            var reduction = results.AddStep(StepType.KineticReduction, "Kinetics");
            Assert.Null(results.GetStep(reduction).Parent);

            // Without a parent only the root result types are offered, in this order. Under a
            // measurement step BlankSubtraction is offered, and a protocol step type throws.
            Assert.Equal(new[] { StepType.KineticReduction, StepType.ParallelLineAnalysis, StepType.BasicCalculation }, results.GetAllowedResultSteps().ToArray());
            Assert.Contains(StepType.BlankSubtraction, results.GetAllowedResultSteps(results.GetStep(measure)));
            Assert.Throws<ArgumentException>(() => results.AddStep(StepType.Shake));
        }

        [Fact]
        public void ProtocolRulesFollowTheInstrumentAndTheNestingRules()
        {
            var session = TestSession.NewSession();
            var rules = new ProtocolRules(session);
            // The available types follow the session's instrument. Fluorometric measurement is
            // missing until its technology flag is added further down.
            var available = rules.GetAvailableStepTypes().ToList();
            Assert.Contains(StepType.PhotometricFilterMeasurementStep, available);
            Assert.Contains(StepType.Dispense, available);
            Assert.Contains(StepType.Shake, available);
            Assert.DoesNotContain(StepType.FluorometricFilterMeasurement, available);
            Assert.Equal(new[] { StepType.Area, StepType.KineticLoop }, rules.GetControlStepTypes().OrderBy(t => t).ToArray());

            // Nesting rules: no area inside an area, no pause or area inside a kinetic loop, and
            // nothing under a pause. Dispense in a well loop is refused only when its own children
            // would include an area.
            Assert.False(rules.CanHaveThisAsChild(new[] { StepType.Area }, StepType.Area));
            Assert.False(rules.CanHaveThisAsChild(new[] { StepType.KineticLoop }, StepType.Pause));
            Assert.False(rules.CanHaveThisAsChild(new[] { StepType.KineticLoop }, StepType.Area));
            Assert.False(rules.CanHaveThisAsChild(new[] { StepType.WellLoop }, StepType.Dispense, new[] { StepType.Area }));
            Assert.True(rules.CanHaveThisAsChild(new[] { StepType.WellLoop }, StepType.Dispense));
            Assert.False(rules.CanHaveThisAsChild(new[] { StepType.Pause }, StepType.Dispense));
            Assert.DoesNotContain(StepType.Pause, rules.GetAvailableStepTypes(new[] { StepType.KineticLoop }));

            var results = new ResultRules(session);
            Assert.Contains(StepType.BlankSubtraction, results.GetAvailableStepTypes());
            Assert.Equal(new[] { StepType.KineticReduction, StepType.ParallelLineAnalysis, StepType.BasicCalculation }, results.GetRootStepTypes().ToArray());
            // Each flag change is followed by a new rules object, which then offers spectral
            // reduction as a root result type or fluorometric measurement as a step.
            session.Instrument.InstrumentModules[0].MeasurementTechnologyTypes |= MeasurementTechnologyTypes.PhotometricMonochromator;
            Assert.Contains(StepType.SpectralReduction, new ResultRules(session).GetRootStepTypes());
            session.Instrument.InstrumentModules[0].MeasurementTechnologyTypes |= MeasurementTechnologyTypes.FPolarisationExcitationFilter;
            Assert.Contains(StepType.FluorometricFilterMeasurement, new ProtocolRules(session).GetAvailableStepTypes());
        }

        [Fact]
        public void ValidationErrorsAreFormattedFully()
        {
            var session = TestSession.NewSession();
            // A 48 by 32 template gives 1536 wells. The measurement step then fails validation
            // with both counts in the message and drops out of the available types.
            session.PlateLayout.Plates[0].PlateTemplate = PlateTests.Template(48, 32);
            var step = new ProtocolStep { Id = Guid.NewGuid(), Type = StepType.PhotometricFilterMeasurementStep, Name = "Measure" };
            session.Protocol.ProtocolSteps.Add(step);
            var rules = new ProtocolRules(session);
            var errors = new List<ValidationError>();
            Assert.False(rules.ValidateStep(step.Id, errors));
            Assert.Equal("The Well Range is invalid. Number of wells exceeded.\nWells selected: 1536, 384.", errors.Single().Message);
            Assert.DoesNotContain(StepType.PhotometricFilterMeasurementStep, rules.GetAvailableStepTypes());

            // A step type the instrument lacks yields the generic could-not-interpret message,
            // built from the step name and type.
            var fluoro = new ProtocolStep { Id = Guid.NewGuid(), Type = StepType.FluorometricFilterMeasurement, Name = "Fluoro" };
            session.Protocol.ProtocolSteps.Add(fluoro);
            errors.Clear();
            Assert.False(rules.ValidateStep(fluoro.Id, errors));
            Assert.Equal("The rules engine could not interpret the instruction <Fluoro --> FluorometricFilterMeasurement>", errors.Single().Message);
        }

        private class Checker : PreExecutionChecker<ProtocolRules>
        {
            /// <summary>
            /// Adds one information item and reports success. The base class decides when this runs
            /// and which rules type it accepts.
            /// </summary>
            protected override bool PreCheck(IExecutionEngine engine, Session session, ProtocolRules rules, bool checkPlate, List<PreExecutionInformation> information)
            {
                information.Add(new PreExecutionInformation(default(PreExecutionInformationType)));
                return true;
            }
        }

        [Fact]
        public void PreExecutionCheckerNeedsItsRulesType()
        {
            var session = TestSession.NewSession();
            var checker = new Checker();
            IList<PreExecutionInformation> information;
            // PreCheck hands back the single item. Check with checkPlate false returns true and no
            // items. A base rules object or null rules throws ArgumentException, because Checker
            // is bound to ProtocolRules.
            Assert.True(checker.PreCheck(null, session, new ProtocolRules(session), true, out information));
            Assert.Single(information);
            Assert.True(checker.Fetch(null, session, new ProtocolRules(session), true, out information));
            Assert.True(checker.Check(null, session, new ProtocolRules(session), false, out information));
            Assert.Empty(information);
            Assert.Throws<ArgumentException>(() => checker.Check(null, session, new ProtocolRulesBase(session), true, out information));
            Assert.Throws<ArgumentException>(() => checker.PreCheck(null, session, null, true, out information));
        }

        [Fact]
        public void RunLogLinesRoundTripThroughCsv()
        {
            // The message ends in CR LF, which the round trip strips; the time keeps its
            // milliseconds.
            var entry = new RunLogData { Time = new DateTime(2026, 12, 13, 8, 30, 15, 250, DateTimeKind.Utc), Severity = Severity.Warning, Type = MessageType.StepEnd, StepIndex = 3, Message = "done\r\n" };
            var read = new RunLogData();
            Assert.True(read.FromCsv(entry.ToCsv()));
            Assert.Equal(entry.Time, read.Time);
            Assert.Equal(Severity.Warning, read.Severity);
            Assert.Equal(MessageType.StepEnd, read.Type);
            Assert.Equal(3, read.StepIndex);
            Assert.Equal("done", read.Message);
            // A line with too few fields, or with a non-numeric second field, is rejected.
            Assert.False(read.FromCsv("2026-12-13 08:30:15,1"));
            Assert.False(read.FromCsv("2026-12-13 08:30:15.2500,x,4,3,done"));
        }

        [Fact]
        public void ExecutionLogViewTextsAndErrorMessages()
        {
            var session = TestSession.NewSession();
            var step = new ProtocolStep { Id = Guid.NewGuid(), Type = StepType.Shake, Name = "Shake 1" };
            session.Protocol.ProtocolSteps.Add(step);
            // The factory maps a numeric key to a provider. An unknown key throws
            // KeyNotFoundException, as the last assertion shows.
            var capability = new Capability(session.Instrument, new ErrorProviderFactory(new Dictionary<int, IErrorProvider> { { 1510, new ErrorTexts() } }).GetProvider(1510));

            // The event text joins the step name with the message type. Without a StepId a warning
            // reads just "Warning", and Info joins the instrument label, severity, code and
            // looked-up description.
            var start = new ExecutionLog { EntryTime = DateTime.UtcNow, StepId = step.Id, MessageType = (int)MessageType.StepStart, Message = "" };
            start.FillViewData(session, capability);
            Assert.Equal("Step Shake 1 Started", start.Event);
            Assert.False(string.IsNullOrEmpty(start.TimeStamp));

            var warning = new ExecutionLog { EntryTime = DateTime.UtcNow, MessageType = (int)MessageType.StepError, Severity = (int)Severity.Warning, Message = "7" };
            warning.FillViewData(session, capability);
            Assert.Equal("Warning", warning.Event);
            Assert.Equal("Multiskan GO 1510-042: Warning 7: Lamp failure", warning.Info);

            var error = new ExecutionLog { EntryTime = DateTime.UtcNow, StepId = step.Id, MessageType = (int)MessageType.StepError, Severity = (int)Severity.Error, Message = "7" };
            error.FillViewData(session, capability);
            Assert.Equal("Step Shake 1 Error", error.Event);
            Assert.Equal("Multiskan GO 1510-042: Error 7: Lamp failure", error.Info);

            Assert.Throws<KeyNotFoundException>(() => new ErrorProviderFactory(new Dictionary<int, IErrorProvider>()).GetProvider(3020));
        }

        [Fact]
        public void TreesFollowParentsAndOrder()
        {
            var session = TestSession.NewSession();
            var editor = Editor(session);
            var loop = editor.AddStep(StepType.KineticLoop, "Loop");
            var measure = editor.AddStep(StepType.PhotometricFilterMeasurementStep, "Measure", loop);
            editor.AddStep(StepType.Dispense, "Dispense", loop, measure);
            editor.AddStep(StepType.Shake, "Shake", Guid.Empty, loop);
            var steps = session.Protocol.ProtocolSteps;
            // ValidateTree accepts the built protocol and rejects an empty list.
            Assert.True(TreeHelper.ValidateTree(steps));
            Assert.False(TreeHelper.ValidateTree(new List<ProtocolStep>()));

            // Roots and children follow parent links and OrderNumber: the loop holds measure and
            // then dispense, and shake follows the loop.
            var tree = TreeHelper.CreateTree(steps);
            Assert.Equal(new[] { "Loop", "Shake" }, tree.Roots.Select(n => n.Current.Name));
            Assert.Equal(new[] { "Measure", "Dispense" }, tree.Roots[0].Childs.Select(n => n.Current.Name));

            // The result tree starts at the loop's children, measure and dispense, and places the
            // result step under measure.
            var result = new ResultStep { Id = Guid.NewGuid(), Type = StepType.BlankSubtraction, Name = "Blanked", Parent = editor.GetStep(measure) };
            var resultTree = TreeHelper.CreateResultTree(steps, new List<ResultStep> { result });
            Assert.Equal(new[] { "Measure", "Dispense" }, resultTree.Roots.Select(n => n.Current.Name));
            Assert.Same(result, resultTree.Roots[0].Childs.Single().Current);
        }
    }
}
