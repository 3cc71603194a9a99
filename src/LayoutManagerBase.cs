/*
 * Abstract ILayoutManager base for a plate layout of plates, wells, samples, replicates, specific
 * blanks, sample groups, templates, session and state. Every member except IsExecutedMode is
 * abstract, so a subclass supplies all behaviour and storage; the base holds only that flag.
 * Several operations have a Can counterpart taking the same or a shorter parameter list with
 * matching defaults, and the Delete methods, other than DeletePlate, report affected wells as
 * WellCoordinateEx collections.
 */
using System;
using System.Collections.Generic;
using Brimerel.MIP.Platform.Domain;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract class LayoutManagerBase : ILayoutManager
    {
        /// <summary>
        /// The only implemented member: its protected setter lets only this class and subclasses
        /// assign it, and since the base never does, it reads false until a subclass sets it.
        /// </summary>
        public bool IsExecutedMode { get; protected set; }

        public abstract IEnumerable<Sample> AssayBlanks { get; }

        public abstract PlateTemplate CurrentTemplate { get; }

        public abstract IEnumerable<Plate> Plates { get; }

        public abstract IEnumerable<SampleGroup> SampleGroups { get; }

        public abstract IEnumerable<SampleGroup> SampleGroupsInUse { get; }

        public abstract IEnumerable<string> SampleNames { get; }

        public abstract IEnumerable<Sample> Samples { get; }

        /// <summary>
        /// Grid size along X and Y, left to the subclass; the base checks no range.
        /// </summary>
        public abstract int WellCountX { get; }

        public abstract int WellCountY { get; }

        /// <summary>
        /// Omitting arguments gives name null, plateId Guid.Empty and plateNumber -1; CanAddPlate
        /// declares the same defaults, so a check and an add called alike receive identical values.
        /// </summary>
        public abstract Guid AddPlate(string name = null, Guid plateId = default(Guid), int plateNumber = -1);

        public abstract bool AddReplicate(Guid sampleId, Guid plateId, WellCoordinate wellCoordinate);

        /// <summary>
        /// This and the next overload differ only in naming the sample by Guid or by Sample; both
        /// span a start and an end coordinate.
        /// </summary>
        public abstract bool AddReplicates(Guid sampleId, Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        public abstract bool AddReplicates(Sample sample, Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        /// <summary>
        /// Five overloads: one coordinate with or without sampleId, a start-end range with or
        /// without sampleId, or a WellCoordinateEx with no separate plateId. The range and
        /// WellCoordinateEx forms add optional useSpecificBlank false and blankPoint null, and the
        /// range form with sampleId also blankId Guid.Empty.
        /// </summary>
        public abstract Sample AddSample(Guid plateId, WellCoordinate coordinate, List<SampleGroup> sampleGroups, SampleType sampleType, string sampleName, decimal concentration, decimal dilution, string unit);

        public abstract Sample AddSample(Guid plateId, WellCoordinate coordinate, List<SampleGroup> sampleGroups, SampleType sampleType, string sampleName, decimal concentration, decimal dilution, string unit, Guid sampleId);

        public abstract Sample AddSample(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint, List<SampleGroup> sampleGroups, SampleType sampleType, string sampleName, decimal concentration, decimal dilution, string unit, bool useSpecificBlank = false, WellCoordinate blankPoint = null);

        public abstract Sample AddSample(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint, List<SampleGroup> sampleGroups, SampleType sampleType, string sampleName, decimal concentration, decimal dilution, string unit, Guid sampleId, bool useSpecificBlank = false, WellCoordinate blankPoint = null, Guid blankId = default(Guid));

        public abstract Sample AddSample(WellCoordinateEx coordinate, List<SampleGroup> sampleGroups, SampleType sampleType, string sampleName, decimal concentration, decimal dilution, string unit, bool useSpecificBlank = false, WellCoordinate blankPoint = null);

        public abstract Guid AddSampleGroup(string name);

        public abstract bool AddSampleGroup(SampleGroup sampleGroup);

        /// <summary>
        /// blankId defaults to Guid.Empty here and in CanAddSpecificBlank, so both accept the
        /// identical argument list.
        /// </summary>
        public abstract Sample AddSpecificBlank(Guid sampleId, Guid plateId, WellCoordinate blankPoint, Guid blankId = default(Guid));

        public abstract bool CanAddPlate(string name = null, Guid plateId = default(Guid), int plateNumber = -1);

        public abstract bool CanAddReplicates(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        public abstract bool CanAddSample(Guid plateId, WellCoordinate coordinate);

        public abstract bool CanAddSample(Guid plateId, WellCoordinate coordinate, Guid sampleId);

        /// <summary>
        /// Unlike the AddSample range overloads, these checks take no useSpecificBlank flag, only
        /// an optional blankPoint, plus blankId when sampleId is given.
        /// </summary>
        public abstract bool CanAddSample(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint, Guid sampleId, WellCoordinate blankPoint = null, Guid blankId = default(Guid));

        public abstract bool CanAddSample(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint, WellCoordinate blankPoint = null);

        public abstract bool CanAddSpecificBlank(Guid sampleId, Guid plateId, WellCoordinate blankPoint, Guid blankId = default(Guid));

        public abstract bool CanDeletePlate(Guid plateId);

        /// <summary>
        /// Any override must assign needsUserConfirmation before returning normally, as C# requires
        /// of out parameters, even when it returns false.
        /// </summary>
        public abstract bool CanDeletePlate(Guid plateId, out bool needsUserConfirmation);

        public abstract bool CanRemoveSampleGroup(Guid sampleGroupId);

        public abstract bool CanRemoveSampleGroup(SampleGroup sampleGroup);

        public abstract bool CanSetPlateName(Guid plateId, string name);

        public abstract bool CanSetTemplate();

        public abstract IEnumerable<WellCoordinateEx> DeleteAllSamples();

        public abstract bool DeletePlate(Guid id);

        /// <summary>
        /// affectedWells likewise must be assigned by any override before a normal return, so
        /// callers can read it whichever bool comes back.
        /// </summary>
        public abstract bool DeletePlate(Guid id, out IEnumerable<WellCoordinateEx> affectedWells);

        public abstract bool DeletePlateNeedsUserConfirmation(Guid plateId);

        /// <summary>
        /// The DeleteReplicates overloads pick wells by whole plate, start-end range, coordinate
        /// list on one plate, or WellCoordinateEx list, each returning WellCoordinateEx values.
        /// </summary>
        public abstract IEnumerable<WellCoordinateEx> DeleteReplicate(WellCoordinateEx coordinate);

        public abstract IEnumerable<WellCoordinateEx> DeleteReplicates(Guid plateId);

        public abstract IEnumerable<WellCoordinateEx> DeleteReplicates(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        public abstract IEnumerable<WellCoordinateEx> DeleteReplicates(Guid plateId, IEnumerable<WellCoordinate> wellCoordinates);

        public abstract IEnumerable<WellCoordinateEx> DeleteReplicates(IEnumerable<WellCoordinateEx> wellCoordinates);

        public abstract IEnumerable<WellCoordinateEx> DeleteSample(Guid sampleId);

        public abstract IEnumerable<WellCoordinateEx> DeleteSample(Sample sample);

        public abstract IEnumerable<WellCoordinateEx> DeleteSamples(IEnumerable<Sample> samples);

        public abstract IEnumerable<WellCoordinateEx> DeleteSamples(Guid plateId);

        /// <summary>
        /// isExecutedMode is true when omitted; the Session overload below takes no such flag.
        /// </summary>
        public abstract bool EditLayout(PlateLayout plateLayout, bool isExecutedMode = true);

        public abstract bool EditLayout(Session session);

        public abstract Plate GetPlate(Guid id);

        /// <summary>
        /// Looks up by plate number, the int that AddPlate accepts with -1 as its default.
        /// </summary>
        public abstract Plate GetPlate(int plateNumber);

        public abstract Plate GetPlateByWellId(Guid wellId);

        public abstract Guid GetPlateIdByWellId(Guid wellId);

        public abstract List<Guid> GetPlateIds();

        public abstract Sample GetSample(Guid plateId, WellCoordinate wellCoordinate);

        public abstract Sample GetSample(Guid sampleId);

        public abstract Sample GetSample(WellCoordinateEx coordinate);

        public abstract Sample GetSampleBySpecificBlankId(Guid blankId);

        public abstract SampleGroup GetSampleGroup(Guid sampleGroupId);

        public abstract SampleGroup GetSampleGroup(string name);

        public abstract IEnumerable<PlateTemplate> GetSelectablePlateTemplates(IEnumerable<PlateTemplate> plateTemplates);

        public abstract Guid GetSampleIdBySpecificBlankId(Guid blankId);

        public abstract Session GetSession();

        public abstract LayoutManagerState GetState();

        public abstract Well GetWell(Guid plateId, WellCoordinate coordinate);

        public abstract Well GetWellByWellId(Guid wellId);

        public abstract Guid GetWellId(Guid plateId, WellCoordinate coordinate);

        public abstract Well[,] GetWells(Guid plateId);

        public abstract bool IsSampleNameValid(string name);

        public abstract bool MoveReplicate(Guid sourcePlateId, WellCoordinate sourceWellCoordinate, Guid destinationPlateId, WellCoordinate destinationWellCoordinate);

        public abstract bool RemoveSampleGroup(Guid sampleGroupId);

        public abstract bool RemoveSampleGroup(SampleGroup sampleGroup);

        public abstract bool SetPlateName(Guid plateId, string name);

        public abstract void SetSession(Session session);

        public abstract bool SetState(LayoutManagerState state);

        public abstract bool SetTemplate(PlateTemplate template);

        public abstract bool SetTemplateRequiresClearingSamples(PlateTemplate newTemplate);

        /// <summary>
        /// removeSpecificBlanksWhenReplacingWithBlanks is false when a caller omits it.
        /// </summary>
        public abstract void UpdateSamples(IEnumerable<Sample> changedSamples, bool removeSpecificBlanksWhenReplacingWithBlanks = false);

        public abstract void UpdateCacheAfterPaste(Sample sample, Guid targetWellId);

        /// <summary>
        /// Takes a master default and a selectable list of the type GetSelectablePlateTemplates
        /// returns, and yields a single PlateTemplate.
        /// </summary>
        public abstract PlateTemplate GetSelectableCurrentTemplate(PlateTemplate masterDefault, IEnumerable<PlateTemplate> selectablePlateTemplates);

        public abstract Well GetSampleTopLeft(Sample sample);
    }
}
