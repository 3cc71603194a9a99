using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Defines the plate layout-managing service
    /// </summary>
    public interface ILayoutManager
    {
        /// <summary>
        /// Adds a new plate to the manager
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="plateNumber">The number of the plate</param>
        /// <returns>The identifier of the new plate</returns>
        Guid AddPlate(String name = null, Guid plateId = new Guid(), Int32 plateNumber = -1);

        /// <summary>
        /// Adds a replicate of the given sample to the well at the given point of the given plate.
        /// </summary>
        /// <param name="sampleId">The sample identifier</param>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="wellCoordinate">The well coordinates</param>
        bool AddReplicate(Guid sampleId, Guid plateId, WellCoordinate wellCoordinate);

        /// <summary>
        /// Adds replicates of the given sample to the well at the given points of the given plate
        /// </summary>
        /// <param name="sampleId">The sample identifier</param>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="startPoint">The starting point to add the sample</param>
        /// <param name="endPoint">The ending point to add the sample</param>
        bool AddReplicates(Guid sampleId, Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        /// <summary>
        /// Adds replicates of the given sample to the well at the given points of the given plate
        /// </summary>
        /// <param name="sample">The sample</param>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="startPoint">The starting point to add the sample</param>
        /// <param name="endPoint">The ending point to add the sample</param>
        bool AddReplicates(Sample sample, Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        /// <summary>
        /// Single-well form; the identifier of the new sample is chosen by the manager.
        /// </summary>
        Sample AddSample(
            Guid plateId,
            WellCoordinate coordinate,
            List<SampleGroup> sampleGroups,
            SampleType sampleType,
            String sampleName,
            Decimal concentration,
            Decimal dilution,
            String unit);

        /// <summary>
        /// Same as the single-well form, but the caller fixes the sample identifier, for example to
        /// keep identifiers stable when a layout is rebuilt.
        /// </summary>
        Sample AddSample(
                    Guid plateId,
                    WellCoordinate coordinate,
                    List<SampleGroup> sampleGroups,
                    SampleType sampleType,
                    String sampleName,
                    Decimal concentration,
                    Decimal dilution,
                    String unit,
                    Guid sampleId);

        /// <summary>
        /// Adds a sample
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="startPoint">The starting point to add the sample</param>
        /// <param name="endPoint">The ending point to add the sample</param>
        /// <param name="sampleGroups">The sample groups</param>
        /// <param name="sampleType">The sample type</param>
        /// <param name="sampleName">The name of the sample</param>
        /// <param name="concentration">The concentration</param>
        /// <param name="dilution">The dilution</param>
        /// <param name="unit">The concentration unit</param>
        /// <param name="useSpecificBlank">If true, a blank well is set up from the well at the given blank point.</param>
        /// <param name="blankPoint">The blank point</param>
        /// <returns>The sample that was added</returns>
        Sample AddSample(
            Guid plateId,
            WellCoordinate startPoint,
            WellCoordinate endPoint,
            List<SampleGroup> sampleGroups,
            SampleType sampleType,
            String sampleName,
            Decimal concentration,
            Decimal dilution,
            String unit,
            Boolean useSpecificBlank = false,
            WellCoordinate blankPoint = null);

        /// <summary>
        /// Range form with caller-chosen identifiers for the sample and for its specific blank;
        /// blankId defaults to an empty Guid.
        /// </summary>
        Sample AddSample(
                    Guid plateId,
                    WellCoordinate startPoint,
                    WellCoordinate endPoint,
                    List<SampleGroup> sampleGroups,
                    SampleType sampleType,
                    String sampleName,
                    Decimal concentration,
                    Decimal dilution,
                    String unit,
                    Guid sampleId,
                    Boolean useSpecificBlank = false,
                    WellCoordinate blankPoint = null,
                    Guid blankId = default(Guid));

        /// <summary>
        /// Adds a sample
        /// </summary>
        /// <param name="coordinate">The coordinate</param>
        /// <param name="sampleGroups">The sample groups</param>
        /// <param name="sampleType">The sample type</param>
        /// <param name="sampleName">The name of the sample</param>
        /// <param name="concentration">The concentration</param>
        /// <param name="dilution">The dilution</param>
        /// <param name="unit">The concentration unit</param>
        /// <param name="useSpecificBlank">If true, a blank well is set up from the well at the given blank point.</param>
        /// <param name="blankPoint">The blank point</param>
        /// <returns>The sample that was added</returns>
        Sample AddSample(
            WellCoordinateEx coordinate,
            List<SampleGroup> sampleGroups,
            SampleType sampleType,
            String sampleName,
            Decimal concentration,
            Decimal dilution,
            String unit,
            Boolean useSpecificBlank = false,
            WellCoordinate blankPoint = null);

        /// <summary>
        /// Creates the group by name and returns its new identifier.
        /// </summary>
        Guid AddSampleGroup(string name);
        /// <summary>
        /// Adds an existing group object; false means it was not added.
        /// </summary>
        bool AddSampleGroup(SampleGroup sampleGroup);

        /// <summary>
        /// Attaches a blank well at blankPoint to an existing sample; check first with
        /// CanAddSpecificBlank, which takes the same arguments.
        /// </summary>
        Sample AddSpecificBlank(Guid sampleId, Guid plateId, WellCoordinate blankPoint, Guid blankId = default(Guid));

        /// <summary>
        /// Defaults match AddPlate, so the exact argument set planned for AddPlate can be checked
        /// first.
        /// </summary>
        Boolean CanAddPlate(String name = null, Guid plateId = default(Guid), Int32 plateNumber = -1);

        /// <summary>
        /// Checks the same plate and range that AddReplicates takes.
        /// </summary>
        Boolean CanAddReplicates(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        /// <summary>
        /// Pre-check for the single-well AddSample on the same plate and coordinate.
        /// </summary>
        Boolean CanAddSample(Guid plateId, WellCoordinate coordinate);

        /// <summary>
        /// Adds the sample identifier, matching the AddSample overload that takes a caller-chosen
        /// identifier.
        /// </summary>
        Boolean CanAddSample(Guid plateId, WellCoordinate coordinate, Guid sampleId);

        /// <summary>
        /// Range check matching the AddSample overload with caller-chosen sample and blank
        /// identifiers.
        /// </summary>
        Boolean CanAddSample(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint, Guid sampleId, WellCoordinate blankPoint = null, Guid blankId = default(Guid));

        /// <summary>
        /// Range check matching the AddSample overload without caller-chosen identifiers.
        /// </summary>
        Boolean CanAddSample(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint, WellCoordinate blankPoint = null);

        /// <summary>
        /// Pre-check for AddSpecificBlank with the same arguments.
        /// </summary>
        Boolean CanAddSpecificBlank(Guid sampleId, Guid plateId, WellCoordinate blankPoint, Guid blankId = default(Guid));
        
        /// <summary>
        /// Tells only whether deletion is possible, not whether the user must confirm it.
        /// </summary>
        bool CanDeletePlate(Guid plateId);

        /// <summary>
        /// Combines CanDeletePlate and DeletePlateNeedsUserConfirmation in one call.
        /// </summary>
        bool CanDeletePlate(Guid plateId, out Boolean needsUserConfirmation);

        /// <summary>
        /// Same check as the object form, looked up by identifier.
        /// </summary>
        bool CanRemoveSampleGroup(System.Guid sampleGroupId);
        /// <summary>
        /// Same check, given the group object.
        /// </summary>
        bool CanRemoveSampleGroup(SampleGroup sampleGroup);

        /// <summary>
        /// Returns a value indicating whether the specified plate's name can be set to the specified value.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="name">The name</param>
        /// <returns>true if the plate's name can be set to the specified value</returns>
        Boolean CanSetPlateName(Guid plateId, String name);

        /// <summary>
        /// Guard for SetTemplate; use SetTemplateRequiresClearingSamples to learn whether samples
        /// would be lost.
        /// </summary>
        Boolean CanSetTemplate();

        /// <summary>
        /// Deletes all samples
        /// </summary>
        /// <returns>The coordinates of the affected wells</returns>
        IEnumerable<WellCoordinateEx> DeleteAllSamples();

        /// <summary>
        /// Deletes the plate with or without asking user confirmation
        /// </summary>
        /// <param name="id"></param>
        /// <returns>true if is deleted, false otherwise</returns>
        bool DeletePlate(Guid id);

        /// <summary>
        /// Also returns the wells touched by the deletion, so callers can refresh only those.
        /// </summary>
        bool DeletePlate(Guid id, out IEnumerable<WellCoordinateEx> affectedWells);

        /// <summary>
        /// Check whether deleting this plate would involve user verification first. This query should be followed by the actual DeletePlate command only if the return value is false
        /// </summary>
        /// <param name="plateId"></param>
        /// <returns>true if user confirmation would be needed first</returns>
        bool DeletePlateNeedsUserConfirmation(Guid plateId);

        /// <summary>
        /// Delete all of the replicates and the sample from the well at the given coordinate
        /// </summary>
        /// <param name="coordinate">The well coordinate</param>
        /// <returns>The well coordinates of the deleted wells</returns>
        IEnumerable<WellCoordinateEx> DeleteReplicate(WellCoordinateEx coordinate);

        /// <summary>
        /// Delete all the replicates from the given plate
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <returns>The well coordinates of the deleted wells</returns>
        IEnumerable<WellCoordinateEx> DeleteReplicates(Guid plateId);

        /// <summary>
        /// Deletes replicates defined by it's sample Id and its start and end points in a specific plate.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="startPoint">The starting point</param>
        /// <param name="endPoint">The ending point</param>
        /// <returns>The coordinates of the deleted wells</returns>
        IEnumerable<WellCoordinateEx> DeleteReplicates(Guid plateId, WellCoordinate startPoint, WellCoordinate endPoint);

        /// <summary>
        /// Deletes the replicates of the given sample from the well[s] at the given coordinates of the given plate.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="wellCoordinates">The well coordinates</param>
        /// <returns>The well coordinates of the deleted wells</returns>
        IEnumerable<WellCoordinateEx> DeleteReplicates(Guid plateId, IEnumerable<WellCoordinate> wellCoordinates);
        /// <summary>
        /// Coordinates carry their own plate, so no plate identifier is passed.
        /// </summary>
        IEnumerable<WellCoordinateEx> DeleteReplicates(IEnumerable<WellCoordinateEx> wellCoordinates);
        /// <summary>
        /// Deletes the sample with the given identifier.
        /// </summary>
        /// <param name="sampleId">The sample identifier</param>
        /// <returns>The well coordinates of the affected wells</returns>
        IEnumerable<WellCoordinateEx> DeleteSample(Guid sampleId);

        /// <summary>
        /// Delete the given sample.
        /// </summary>
        /// <param name="sample">The sample to delete</param>
        /// <returns>The well coordinates of the affected wells</returns>
        IEnumerable<WellCoordinateEx> DeleteSample(Sample sample);

        /// <summary>
        /// Delete the given samples
        /// </summary>
        /// <param name="samples">The samples to delete</param>
        /// <returns>The well coordinates of the affected wells</returns>
        IEnumerable<WellCoordinateEx> DeleteSamples(IEnumerable<Sample> samples);

        /// <summary>
        /// Delete all the samples from the given plate
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <returns>The well coordinates of the deleted wells</returns>
        IEnumerable<WellCoordinateEx> DeleteSamples(Guid plateId);

        /// <summary>
        /// Edits the layout
        /// </summary>
        /// <param name="plateLayout">The new layout</param>
        /// <returns>true if the specified layout is valid and the edit was successful; otherwise false.</returns>
        bool EditLayout(PlateLayout plateLayout, bool isExecutedMode = true);
        /// <summary>
        /// Loads the layout from a whole session rather than from a PlateLayout.
        /// </summary>
        bool EditLayout(Session session);
        /// <summary>
        /// Returns the plate data matching the given identifier.
        /// </summary>
        /// <param name="id">The plate identifier</param>
        /// <returns>The plate</returns>
        Plate GetPlate(Guid id);

        /// <summary>
        /// Returns the plate matching the given number.
        /// </summary>
        /// <param name="plateNumber">The plate number</param>
        /// <returns>The plate</returns>
        Plate GetPlate(Int32 plateNumber);

        /// <summary>
        /// Returns the plate data matching the given well identifier.
        /// </summary>
        /// <param name="wellId">The well identifier</param>
        /// <returns>The plate matching the given well identifier</returns>
        Plate GetPlateByWellId(Guid wellId);

        /// <summary>
        /// Returns the identifier of the plate matching the given well identifier.
        /// </summary>
        /// <param name="wellId">The well identifier</param>
        /// <returns>The identifier of the plate matching the given well identifier</returns>
        Guid GetPlateIdByWellId(Guid wellId);

        /// <summary>
        /// A new list of plate identifiers on each call.
        /// </summary>
        List<Guid> GetPlateIds();

        /// <summary>
        /// Returns the sample data matching on the given plate at the given point.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="wellCoordinate">The well coordinates</param>
        /// <returns>The sample</returns>
        Sample GetSample(Guid plateId, WellCoordinate wellCoordinate);


        /// <summary>
        /// Returns the sample data matching the given sample identifier
        /// </summary>
        /// <param name="sampleId">The sample identifier</param>
        /// <returns>The sample</returns>
        Sample GetSample(Guid sampleId);
        /// <summary>
        /// The extended coordinate already names the plate, so no plate identifier is passed.
        /// </summary>
        Sample GetSample(WellCoordinateEx coordinate);

        /// <summary>
        /// Finds the owning sample from the identifier of its specific blank.
        /// </summary>
        Sample GetSampleBySpecificBlankId(Guid blankId);
        /// <summary>
        /// Lookup by identifier; GetSampleGroup(string) looks up by name.
        /// </summary>
        SampleGroup GetSampleGroup(Guid sampleGroupId);
        /// <summary>
        /// Lookup by name; AddSampleGroup(string) gives the name.
        /// </summary>
        SampleGroup GetSampleGroup(string name);
        /// <summary>
        /// Like GetSampleBySpecificBlankId but returns only the identifier.
        /// </summary>
        Guid GetSampleIdBySpecificBlankId(Guid blankId);
        /// <summary>
        /// Counterpart of SetSession.
        /// </summary>
        Session GetSession();
        /// <summary>
        /// Snapshot counterpart of SetState; a pair can save and restore the manager.
        /// </summary>
        LayoutManagerState GetState();

        /// <summary>
        /// Returns a Well at the given coordinate in the given plate.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="coordinate">The coordinate of the called well</param>
        /// <returns>The well</returns>
        Well GetWell(Guid plateId, WellCoordinate coordinate);

        /// <summary>
        /// Reverse lookup of GetWellId.
        /// </summary>
        Well GetWellByWellId(Guid wellId);

        /// <summary>
        /// Returns the well identifier of a well at the well coordinate in the given plate.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="coordinate">The coordinate of the called well</param>
        /// <returns>The identifier of the specified well</returns>
        Guid GetWellId(Guid plateId, WellCoordinate coordinate);

        /// <summary>
        /// Returns the wells of the given plate.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <returns>A two-dimensional array of wells of the specified plate</returns>
        Well[,] GetWells(Guid plateId);

        /// <summary>
        /// Checks a sample name against the manager's rules before AddSample uses it.
        /// </summary>
        Boolean IsSampleNameValid(String name);

        /// <summary>
        /// Source and destination can be on different plates.
        /// </summary>
        bool MoveReplicate(Guid sourcePlateId, WellCoordinate sourceWellCoordinate, Guid destinationPlateId, WellCoordinate destinationWellCoordinate);

        /// <summary>
        /// Check CanRemoveSampleGroup first.
        /// </summary>
        bool RemoveSampleGroup(Guid sampleGroupId);
        /// <summary>
        /// Object form of RemoveSampleGroup.
        /// </summary>
        bool RemoveSampleGroup(SampleGroup sampleGroup);

        /// <summary>
        /// Renames the plate with the given identifier.
        /// </summary>
        /// <param name="plateId">The plate identifier</param>
        /// <param name="name">The new name</param>
        /// <returns>true if the specified name is valid and the plate's name was successfully changed; otherwise false</returns>
        Boolean SetPlateName(Guid plateId, String name);

        /// <summary>
        /// Replaces the session the manager works on.
        /// </summary>
        void SetSession(Session session);
        /// <summary>
        /// Restores a state from GetState; false means it was not applied.
        /// </summary>
        bool SetState(LayoutManagerState state);

        /// <summary>
        /// Removes all the samples and replicates from all the plates, changes the template
        /// </summary>
        /// <param name="template">The new template type</param>
        /// <returns>True if the template is set successfully, false otherwise</returns>
        bool SetTemplate(PlateTemplate template);

        /// <summary>
        /// Check if setting the specified template would remove all samples and replicates from all the plates, because of template type change.
        /// </summary>
        /// <param name="newTemplate">The new template</param>
        /// <returns>True if the new template would remove samples or replicates because of the template type change, false otherwise</returns>
        bool SetTemplateRequiresClearingSamples(PlateTemplate newTemplate);

        /// <summary>
        /// When the flag is true, specific blanks are removed for samples that are replaced by
        /// blanks; by default they are kept.
        /// </summary>
        void UpdateSamples(IEnumerable<Sample> changedSamples, Boolean removeSpecificBlanksWhenReplacingWithBlanks = false);

        /// <summary>
        /// Keeps the cached well data consistent after a paste into the target well.
        /// </summary>
        void UpdateCacheAfterPaste(Sample sample, Guid targetWellId);

        /// <summary>
        /// Filters the given templates down to the ones that can be chosen now.
        /// </summary>
        IEnumerable<PlateTemplate> GetSelectablePlateTemplates(IEnumerable<PlateTemplate> plateTemplates);
        /// <summary>
        /// Chooses from the selectable list, with defaultTemplate as the fallback.
        /// </summary>
        PlateTemplate GetSelectableCurrentTemplate(PlateTemplate defaultTemplate, IEnumerable<PlateTemplate> selectablePlateTemplate);
        /// <summary>
        /// Well at the top-left corner of the sample's area.
        /// </summary>
        Well GetSampleTopLeft(Sample sample);
        /// <summary>
        /// Blank samples that apply to the whole assay, not specific blanks.
        /// </summary>
        IEnumerable<Sample> AssayBlanks { get; }

        /// <summary>
        /// Gets the plate template
        /// </summary>
        PlateTemplate CurrentTemplate { get; }

        /// <summary>
        /// Reflects the isExecutedMode flag given to EditLayout.
        /// </summary>
        bool IsExecutedMode { get; }

        /// <summary>
        /// Live views of the current layout; a new SetSession or EditLayout changes their content.
        /// </summary>
        IEnumerable<Plate> Plates { get; }

        /// <summary>
        /// All groups; SampleGroupsInUse is the subset that samples refer to.
        /// </summary>
        IEnumerable<SampleGroup> SampleGroups { get; }
        /// <summary>
        /// Groups referred to by at least one sample.
        /// </summary>
        IEnumerable<SampleGroup> SampleGroupsInUse { get; }
        /// <summary>
        /// Names already used, for checking that a new name is unique.
        /// </summary>
        IEnumerable<String> SampleNames { get; }
        /// <summary>
        /// Samples on all plates.
        /// </summary>
        IEnumerable<Sample> Samples { get; }

        /// <summary>
        /// Gets the number of columns of the plate template.
        /// </summary>
        Int32 WellCountX { get; }

        /// <summary>
        /// Gets the number of rows of the plate template.
        /// </summary>
        Int32 WellCountY { get; }
    }
}
