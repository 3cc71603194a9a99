using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Contains various extension methods for <see cref="PlateLayout"/>
    /// </summary>
    public static class PlateLayoutExtensionMethods
    {
        /// <summary>
        /// Determines whether this layout contains any cuvettes
        /// </summary>
        /// <param name="layout">the layout to check</param>
        /// <returns>whether this layout contains any cuvettes</returns>
        public static bool IsCuvetteLayout(this PlateLayout layout)
        {
            return layout.Plates.Any(p => p.PlateTemplate != null && p.PlateTemplate.Type == PlateTemplateType.Cuvette);
        }

        /// <summary>
        /// Gets all well locations
        /// </summary>
        public static IEnumerable<WellLocation> GetAllWellLocations(this PlateLayout layout)
        {
            List<WellLocation> locations = new List<WellLocation>();

            foreach (var plate in layout.Plates)
            {
                // Results are materialised into a list, so the ids generated per location stay
                // fixed for the returned collection.
                locations.AddRange(plate.GetAllWellLocations());
            }

            return locations;
        }

        /// <summary>
        /// Gets locations of all wells containing at least one sample (plate.Wells.Count may be non-zero also for an empty plate)
        /// </summary>
        public static IEnumerable<WellLocation> GetNonEmptyWellLocations(this PlateLayout layout)
        {
            List<WellLocation> locations = new List<WellLocation>();

            foreach (var plate in layout.Plates)
            {
                locations.AddRange(plate.GetNonEmptyWellLocations());
            }

            return locations;
        }

        /// <summary>
        /// Gets the largest number of non-empty wells/cuvettes of any plate; a plate without non-empty wells counts with its template's well count
        /// </summary>
        public static int GetMaximumNumberOfWellsToMeasure(this PlateLayout layout)
        {
            int maxWells = 0;

            foreach (var plate in layout.Plates)
            {
                // Counts non-empty wells; a fully empty plate falls back to its template well
                // count so it is still measured as a whole plate.
                var numWells = plate.GetNonEmptyWellLocations().Count();
                if (numWells == 0)
                {
                    numWells = plate.PlateTemplate.GetWellCount();
                }
                if (numWells > maxWells)
                {
                    maxWells = numWells;
                }
            }

            return maxWells;
        }

        /// <summary>
        /// Gets locations of all wells containing at least one sample from the first plate (like plate 1)
        /// </summary>
        public static IEnumerable<WellLocation> GetNonEmptyWellLocationsFromFirstPlate(this PlateLayout layout)
        {
            List<WellLocation> locations = new List<WellLocation>();

            if (layout.Plates != null && layout.Plates.Count > 0)
            {
                // The first plate is the lowest PlateNumber, not the first in list order.
                var firstPlate = layout.Plates.OrderBy(x => x.PlateNumber).First();

                locations.AddRange(firstPlate.GetNonEmptyWellLocations());
            }

            return locations;
        }

        /// <summary>
        /// Gets a collection of all wells on the layout
        /// </summary>
        public static IEnumerable<Well> GetAllWells(this PlateLayout layout)
        {
            List<Well> wells = new List<Well>();

            foreach (var plate in layout.Plates)
            {
                wells.AddRange(plate.Wells);
            }

            return wells;
        }

        /// <summary>
        /// Gets the well defined by plate and plate coordinate
        /// </summary>
        /// <param name="layout">The entity which hold the wells.</param>
        /// <param name="plateId">identification of the plate</param>
        /// <param name="wellCoordinate">coordinate of the well within the plate</param>
        public static Well GetWell(this PlateLayout layout, Guid plateId, WellCoordinate wellCoordinate)
        {
            // Throws when no plate or more than one has the id; returns null when the plate lacks
            // the coordinate.
            return GetPlate(layout, plateId).GetWell(wellCoordinate);
        }

        public static Sample GetSample(this PlateLayout layout, Guid plateId, WellCoordinate wellCoordinate)
        {
            Sample sample = null;

            Well well = layout.GetWell(plateId, wellCoordinate);

            if (well != null)
            {
                // Only the first sample of the well is returned.
                sample = well.GetFirstSample();
            }

            return sample;
        }

        public static Dictionary<Guid, Guid> GetPlatesByWellId(this PlateLayout layout)
        {
            Dictionary<Guid, Guid> platesByWellId = new Dictionary<Guid, Guid>();

            foreach (Plate plate in layout.Plates)
            {
                foreach (Well well in plate.Wells)
                {
                    // Indexer assignment means a duplicate well id keeps the last plate instead of
                    // throwing.
                    platesByWellId[well.Id] = plate.Id;
                }
            }

            return platesByWellId;
        }

        public static Dictionary<Guid, Plate> PlatesByWellId(this PlateLayout layout)
        {
            Dictionary<Guid, Plate> platesByWellId = new Dictionary<Guid, Plate>();

            foreach (Plate plate in layout.Plates)
            {
                foreach (Well well in plate.Wells)
                {
                    platesByWellId[well.Id] = plate;
                }
            }

            return platesByWellId;
        }

        /// <summary>
        /// Gets a plate by id
        /// </summary>
        /// <param name="layout">The entity which holds the plates.</param>
        /// <param name="id">the identification of a plate</param>
        public static Plate GetPlate(this PlateLayout layout, Guid id)
        {
            // Single throws when the id is missing or duplicated, unlike GetWell which yields null
            // for a missing well.
            return layout.Plates.Single(x => x.Id == id);
        }

        /// <summary>
        /// Determines if any of the wells in any of the plates have samples of type blank.
        /// </summary>
        /// <param name="layout">the users replicate setup</param>
        /// <returns>true if any of the wells on any of the plates have samples of type blank.</returns>
        public static bool HasBlankInAnyPlate(this PlateLayout layout)
        {
            foreach (var plate in layout.Plates)
            {
                if (plate.HasSampleOfType(SampleType.Blank))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
