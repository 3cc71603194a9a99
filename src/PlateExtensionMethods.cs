using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public static class PlateExtensionMethods
    {
        /// <summary>
        /// Creates new complete set of wells based on template's well count.
        /// </summary>
        public static void CreateWells(this Plate plate)
        {
            // Replaces any existing wells, and every well gets a new Guid, so earlier well ids no
            // longer exist on the plate.
            plate.Wells = new List<Well>();

            PlateTemplateType type = plate.PlateTemplate.Type;

            switch (type)
            {
                case PlateTemplateType.MicroPlate:
                    // X outer, Y inner: wells are added column by column, e.g. 12 by 8 gives 96
                    // wells, X 0..11 and Y 0..7.
                    for (var currentWellCountX = 0; currentWellCountX < plate.PlateTemplate.WellCountX; currentWellCountX++)
                    {
                        for (var currentWellCountY = 0; currentWellCountY < plate.PlateTemplate.WellCountY; currentWellCountY++)
                        {
                            plate.Wells.Add(new Well
                            {
                                Id = Guid.NewGuid(),
                                WellLocationX = currentWellCountX,
                                WellLocationY = currentWellCountY
                            });
                        }
                    }
                    break;
                case PlateTemplateType.Cuvette:
                    // cuvette scheme: the cuvette is stored in the X=0, Y=0 location
                    plate.Wells.Add(new Well
                    {
                        Id = Guid.NewGuid(),
                        WellLocationX = 0,
                        WellLocationY = 0
                    });
                    break;
                case PlateTemplateType.MicroDropPlate:
                    // microdrop scheme 
                    // x= 1 and 2 rows, with y=0,…,(y distance/4.5mm - 1)
                    for (var currentWellCountX = 1; currentWellCountX < 3; currentWellCountX++)
                    {
                        for (var currentWellCountY = 0; currentWellCountY < plate.PlateTemplate.WellCountY; currentWellCountY++)
                        {
                            plate.Wells.Add(new Well
                            {
                                Id = Guid.NewGuid(),
                                WellLocationX = currentWellCountX,
                                WellLocationY = currentWellCountY
                            });
                        }
                    }
                    //  x=10,y=6
                    plate.Wells.Add(new Well
                    {
                        Id = Guid.NewGuid(),
                        WellLocationX = 10,
                        WellLocationY = 6
                    });
                    break;
                default:
                    // Wells is already reset to an empty list before this throw.
                    throw new ArgumentOutOfRangeException("Unknown plate template type");
            }
        }

        /// <summary>
        /// Returns well defined by coordinate from the plate if it exists otherwise null
        /// </summary>
        /// <param name="plate">the object which holds the wells</param>
        /// <param name="wellCoordinate">coordinate of the well</param>
        /// <returns>well defined by coordinate from the plate if it exists otherwise null</returns>
        public static Well GetWell(this Plate plate, WellCoordinate wellCoordinate)
        {
            // Returns null when no well has the coordinate; the first match wins if coordinates
            // repeat.
            return plate.Wells.FirstOrDefault(i => i.WellLocationX == wellCoordinate.X && i.WellLocationY == wellCoordinate.Y);
        }

        /// <summary>
        /// A plate with no wells counts as empty.
        /// </summary>
        public static bool IsEmpty(this Plate plate)
        {
            foreach (var well in plate.Wells)
            {
                if (!well.IsEmpty())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets all well locations
        /// </summary>
        public static IEnumerable<WellLocation> GetAllWellLocations(this Plate plate)
        {
            // Lazy query: every enumeration creates new WellLocation objects with new ids.
            return plate.Wells.Select(w => new WellLocation
            {
                Id = Guid.NewGuid(),
                Coordinate = new WellCoordinate(w.WellLocationX, w.WellLocationY),
                Plate = plate
            });
        }

        /// <summary>
        /// Gets all well positions
        /// </summary>
        public static IEnumerable<Point2D> GetAllWellPositions(this Plate plate)
        {
            return plate.Wells.Select(w => new Point2D(w.WellLocationX, w.WellLocationY));
        }

        /// <summary>
        /// Gets non-empty well locations
        /// </summary>
        public static IEnumerable<WellLocation> GetNonEmptyWellLocations(this Plate plate)
        {
            return plate.Wells.Where(w => !w.IsEmpty()).Select(w => new WellLocation
            {
                Id = Guid.NewGuid(),
                Coordinate = new WellCoordinate(w.WellLocationX, w.WellLocationY),
                Plate = plate
            });
        }

        /// <summary>
        /// Gets non-empty well positions (by integer x, y including start at 0)
        /// </summary>
        public static IEnumerable<Point2D> GetNonEmptyWellPositions(this Plate plate)
        {
            return plate.Wells.Where(w => !w.IsEmpty()).Select(w => new Point2D(w.WellLocationX, w.WellLocationY));
        }

        /// <summary>
        /// Converts the series of wells to an array with zero based indexing of well positions
        /// </summary>
        /// <param name="wells">The wells to convert to the array</param>
        /// <param name="wellCountX">Number of wells in x or with direction</param>
        /// <param name="wellCountY">Number of wells in y or height direction</param>
        public static Well[,] ToArray(this IEnumerable<Well> wells, int wellCountX, int wellCountY)
        {
            // Every well's coordinates must lie inside the given counts or indexing throws;
            // positions without a well stay null, and a later duplicate coordinate overwrites an
            // earlier one.
            Well[,] wellArray = new Well[wellCountX, wellCountY];

            foreach (var well in wells)
            {
                wellArray[well.WellLocationX, well.WellLocationY] = well;
            }

            return wellArray;
        }

        /// <summary>
        /// Determines if any of the wells in the plate have a sample of the specified type.
        /// </summary>
        /// <param name="plate">the entity which stores wells</param>
        /// <param name="sampleType">the type of sample to determine existence of</param>
        /// <returns>true if a sample of the specified type exists in the plate</returns>
        public static bool HasSampleOfType(this Plate plate, SampleType sampleType)
        {
            foreach (var well in plate.Wells)
            {
                // Wells without a replicate or with empty contents are skipped instead of failing.
                if (well.Replicate != null && well.Replicate.Contents != null && well.Replicate.Contents.Count > 0)
                {
                    foreach (var content in well.Replicate.Contents)
                        if (content is Sample sample && sample.SampleType == sampleType)
                            return true;
                }
            }

            return false;
        }
    }
}
