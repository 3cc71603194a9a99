/*
 * Turns domain data into fixed-width text for inspection: lists become comma-separated strings,
 * well locations become sorted plate and coordinate listings or x-marked grids, and
 * two-dimensional well, value and flag arrays become tables. Every grid uses the first array
 * dimension as the column (X) and the second as the row (Y). It prints a header of two-digit
 * column numbers, then one line per row that starts with the row number. The FormatCell overloads
 * give each table cell a three-character body in brackets so columns line up. Protocol step trees
 * are walked depth-first from their parentless roots through PrintChilds, ordered by OrderNumber
 * at each level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brimerel.MIP.Platform.Domain
{
    public static class DebugHelpers
    {
        public static void PrintEventArgs(StepIterationChangedEventArgs ea)
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("-----------------------------------------------------------------------------------------------------------");
            if (ea.IsKineticIterationChanged)
            {
                builder.AppendFormat("Step: {0}", ea.KineticLoopStepId);
                // Iteration NO_MORE_ITERATIONS adds an END tag and 0 adds START; any other
                // iteration gets no tag, so a run reads e.g. "Step: 4 START Kinetic Loop 0", then
                // plain iterations, then END.
                switch (ea.Iteration)
                {
                    case StepIterationChangedEventArgs.NO_MORE_ITERATIONS:
                        builder.Append(" END");
                        break;
                    case 0:
                        builder.Append(" START");
                        break;
                    default:
                        break;
                }
                builder.AppendFormat(" Kinetic Loop {0}", ea.Iteration);
                // The iteration total is appended only for loops that are not time-limited, giving
                // e.g. " Kinetic Loop 3/10 iterations"; a time-limited loop shows just the current
                // iteration.
                if ((!ea.IsKineticLoopTimeLimited))
                {
                    builder.AppendFormat("/{0} iterations", ea.KineticLoopCount.Value);
                }
            }

            if (ea.IsWellLoopIterationChanged)
            {
                builder.AppendFormat("Step: {0}", ea.WellLoopStepId);
                // Same START/END tagging as the kinetic loop, but the well loop always shows its
                // total, e.g. " Well Loop 2/8".
                switch (ea.WellLoopIteration.Value)
                {
                    case StepIterationChangedEventArgs.NO_MORE_ITERATIONS:
                        builder.Append(" END");
                        break;
                    case 0:
                        builder.Append(" START");
                        break;
                    default:
                        break;
                }
                builder.AppendFormat(" Well Loop {0}/{1}", ea.WellLoopIteration.Value, ea.WellLoopCount.Value);
            }

            builder.AppendLine("|");
            builder.AppendLine("-----------------------------------------------------------------------------------------------------------");
        }

        public static void PrintEventArgs(InstrumentProcedureEventArgs ea)
        {
            // A null or empty message sequence produces nothing; Count() enumerates the whole
            // sequence just to test for any item.
            if (ea.Messages != null && ea.Messages.Count() > 0)
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine("<InstrumentProcedureEvent messages>");
                foreach (string msg in ea.Messages)
                {
                    message.Append("     ");
                    message.AppendLine(msg);
                }
                message.Append("</InstrumentProcedureEvent messages>");
            }
        }       

        /// <summary>
        /// Null or empty input gives an empty string, one item gives its ToString(), and more items
        /// are joined by commas with no spaces, e.g. {1, 2, 3} gives "1,2,3". Each element has
        /// ToString() called on it, so elements must be non-null.
        /// </summary>
        public static string FormatToCSV<T>(IEnumerable<T> list)
        {
            string result = string.Empty;
            if (list != null)
            {
                // Count(), First() and Skip(1) each enumerate the sequence again, so it must yield
                // the same items every time it is enumerated.
                int count = list.Count();
                if (count == 1)
                {
                    result = list.First().ToString();
                }

                if (count > 1)
                {
                    StringBuilder builder = new StringBuilder(list.First().ToString());
                    foreach (T t in list.Skip(1))
                    {
                        builder.Append(',');
                        builder.Append(t.ToString());
                    }

                    result = builder.ToString();
                }
            }

            return result;
        }

        public static void PrintSampleNames(ILayoutManager layoutManager, bool printDetails = false)
        {
            if (layoutManager.Samples.ToList().Count!= 0)
            {
                foreach (Sample sample in layoutManager.Samples.OrderBy(x => x.Name))
                {
                    if (printDetails)
                    {
                        foreach (SampleGroup sg in sample.Groups)
                        {
                           
                        }
                    }
                }
            }
        }

        public static void VisualizePlates(IEnumerable<uint?[,]> plates)
        {
            if (plates.Count() != 0)
            {
                foreach (var plate in plates)
                {
                    
                }
            }           
        }

        public static void VisualizePlates(ILayoutManager layoutManager)
        {
            if (layoutManager.GetPlateIds().ToList().Count != 0)
            {
                foreach (Guid plateId in layoutManager.GetPlateIds())
                {
                    var plate = layoutManager.GetPlate(plateId);                
                }
            }
        }

        public static string FormatAreaToString(uint columns, uint rows, string area)
        {
            // Shows the raw layout inputs on one line, e.g. columns 12, rows 8, area "A1:B2" gives
            // "LAYOUT DEFINITION: columns 12, rows 8, area A1:B2".
            return string.Format("LAYOUT DEFINITION: columns {0}, rows {1}, area {2}", columns, rows, area);
        }

        public static string FormatAreaToString(IEnumerable<WellLocation> area, bool groupByPlates = true)
        {
            // Null and empty areas get fixed placeholder texts instead of a listing.
            if (area == null)
            {
                return "(area definition is null)";
            }
            
            int count = area.Count();
            if (count == 0)
            {
                return "(No wells in area)";
            }
            
            // A single well skips the sorting path, so its text has no leading line break or
            // space, unlike the multi-well forms: grouped "Plate: 2 Wells: [3,4]" or flat
            // "[2,3,4]".
            if (count == 1)
            {
                WellLocation well = area.First();
                if (groupByPlates)
                {
                    return string.Format("Plate: {0} Wells: [{1},{2}]", well.Plate.PlateNumber, well.Coordinate.X, well.Coordinate.Y);
                }
                else
                {
                    return string.Format("[{0},{1},{2}]", well.Plate.PlateNumber, well.Coordinate.X, well.Coordinate.Y);
                }
            }

            StringBuilder builder = new StringBuilder();
            // This projection is lazy, so the area is enumerated once more by whichever ordering
            // below consumes it.
            var items = area.Select(a => new { Plate = a.Plate.PlateNumber, X = a.Coordinate.X, Y = a.Coordinate.Y });
            if (groupByPlates)
            {
                // Wells are grouped by plate number, plates in ascending order and wells by X then
                // Y. For example, plate 1 [0,1], plate 1 [0,0] and plate 2 [5,0] become a leading
                // line break, then "    Plate: 1 Wells: [0,0] [0,1]" and "    Plate: 2 Wells:
                // [5,0]", each on its own line.
                var groups = items.GroupBy(s => s.Plate).Select(group => new { Plate = group.Key, Wells = group.OrderBy(a => a.X).ThenBy(a => a.Y) }).OrderBy(group => group.Plate);
      
                builder.AppendLine();
                foreach (var plate in groups)
                {
                    builder.Append("    ");
                    builder.AppendFormat("Plate: {0} Wells:", plate.Plate);
                    foreach (var item in plate.Wells)
                    {
                        builder.AppendFormat(" [{0},{1}]", item.X, item.Y);
                    }
                    builder.AppendLine();
                }
            }
            else
            {
                // The flat form stays on one line sorted by plate, X, then Y, each entry with a
                // leading space, e.g. " [1,0,0] [1,0,1] [2,5,0]".
                foreach (var item in items.OrderBy(s => s.Plate).ThenBy(s => s.X).ThenBy(s => s.Y))
                {
                    builder.AppendFormat(" [{0},{1},{2}]", item.Plate, item.X, item.Y);
                }
            }

            return builder.ToString();
        }

        public static string VisualizeArea(IEnumerable<WellLocation> area, IEnumerable<Guid> plates, uint columns, uint rows)
        {
            StringBuilder builder = new StringBuilder();
            // With no plates the result is "( no plates )", or "( no plates, no well locations in
            // area definition )" when the area is also null or empty.
            if (plates == null || plates.Count() == 0)
            {
                builder.Append("( ");
                builder.Append("no plates");
                if ((area == null || area.Count() == 0))
                {
                    builder.Append(", ");
                    builder.Append("no well locations in area definition");
                }
                builder.Append(" )");
            }
            else
            {
                // Plates are labelled by their 1-based position in the sequence ("Plate 1:",
                // "Plate 2:"), not by their Guid. Each plate gets a grid of the same columns and
                // rows; passing 0 lets the single-plate overload size it.
                int count = 1;
                foreach (var plateId in plates)
                {
                    builder.AppendLine(string.Format("Plate {0}:",count++));
                    builder.AppendLine(VisualizeArea(area, plateId, columns, rows));
                    builder.AppendLine();
                }
            }
            return builder.ToString();
        }

        public static string VisualizeArea(IEnumerable<WellLocation> area, Guid plate, uint columns = 0, uint rows = 0)
        {
            StringBuilder builder = new StringBuilder();
            // A null or empty area returns "(Area selection is empty)" with no grid.
            if (area != null && area.Count() > 0)
            {
                // A size of 0 is inferred as the largest coordinate plus one across the whole
                // area, all plates included, so every plate's grid has the same shape. For
                // example, X values 0, 3 and 7 give 8 columns.
                if (columns == 0)
                {
                    columns = (uint)(area.Select(a => a.Coordinate.X).Max() + 1);
                }

                if (rows == 0)
                {
                    rows = (uint)(area.Select(a => a.Coordinate.Y).Max() + 1);
                }

                bool[,] wellGrid = new bool[columns, rows];

                // Only wells whose plate Id matches are marked. A coordinate beyond an explicitly
                // given column or row count throws IndexOutOfRangeException.
                IEnumerable<WellLocation> wells = area.Where(x => x.Plate.Id == plate);
                foreach (var well in wells)
                {
                    wellGrid[well.Coordinate.X, well.Coordinate.Y] = true;
                }

                // The "[  ]" corner is four characters wide, matching both the "[NN]" column
                // headers and the "[x] "/"[ ] " cells, so the grid lines up.
                builder.Append("[  ]");
                for (int i = 0; i < columns; i++)
                {
                    builder.Append(string.Format("[{0:d2}]",i));
                }
                builder.AppendLine();

                for (int i = 0; i < rows; i++)
                {
                    builder.Append(string.Format("[{0:d2}]",i));
                    for (int j = 0; j < columns; j++)
                    {
                        // The grid is indexed [column, row], so the inner loop over j walks across
                        // one row.
                        if (wellGrid[j,i])
                        {
                            builder.Append("[x] ");
                        }
                        else
                        {
                            builder.Append("[ ] ");
                        }
                    }
                    builder.AppendLine();
                }
            }
            else
            {
                builder.Append("(Area selection is empty)");
            }

            return builder.ToString();
        }


        public static Well[,] WellsToArray(IEnumerable<Well> wells, int wellCountX, int wellCountY)
        {
            // Each well is placed at [WellLocationX, WellLocationY], positions with no well stay
            // null, and a later well at the same position replaces an earlier one. Locations
            // outside the given counts throw IndexOutOfRangeException.
            Well[,] result = new Well[wellCountX, wellCountY];
            foreach (Well w in wells)
            {
                result[w.WellLocationX, w.WellLocationY] = w;
            }

            return result;
        }

        public static string FormatWellArray(Well[,] wells)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[  ]");
            // Column headers are "[NN] ", five characters, the same width as a FormatCell result,
            // so the headers sit over the cells.
            for (int i = 0; i < wells.GetLength(0); i++)
            {
                builder.Append(string.Format("[{0:d2}] ", i));
            }
            builder.AppendLine();

            // Each grid row takes two text lines: the first shows the reader sample's type, the
            // second its name. A missing well prints "nil", and a well without a reader sample
            // prints "_s_".
            for (int i = 0; i < wells.GetLength(1); i++)
            {
                builder.Append(string.Format("[{0:d2}]", i));
                for (int j = 0; j < wells.GetLength(0); j++)
                {
                    if (wells[j, i] != null)
                    {
                        // A well without a replicate shows as having no reader sample.
                        Sample s = wells[j, i].Replicate?.GetReaderSample();
                        if (s != null)
                        {
                            builder.Append(FormatCell(s.SampleType.ToString()));
                        }
                        else
                        {
                            builder.Append(FormatCell("_s_"));
                        }
                    }
                    else
                    {
                        builder.Append(FormatCell("nil"));
                    }
                }
                builder.AppendLine();
                // The second line of the row starts with a blank four-character label so its cells
                // align under the first line's cells.
                builder.Append(string.Format("[  ]", i));
                for (int j = 0; j < wells.GetLength(0); j++)
                {
                    if (wells[j, i] != null)
                    {
                        Sample s = wells[j, i].Replicate?.GetReaderSample();
                        if (s != null)
                        {
                            builder.Append(FormatCell(s.Name));
                        }
                        else
                        {
                            builder.Append(FormatCell("_s_"));
                        }
                    }
                    else
                    {
                        builder.Append(FormatCell("nil"));
                    }
                }
                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Same two-line layout, except the second line holds the matching entry of values. Missing
        /// wells and wells without a replicate print a blank cell. values must be at least as large
        /// as wells in both dimensions.
        /// </summary>
        public static string FormatWellArray(Well[,] wells, uint?[,] values)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[  ]");
            for (int i = 0; i < wells.GetLength(0); i++)
            {
                builder.Append(string.Format("[{0:d2}] ", i));
            }
            builder.AppendLine();

            for (int i = 0; i < wells.GetLength(1); i++)
            {
                builder.Append(string.Format("[{0:d2}]", i));
                for (int j = 0; j < wells.GetLength(0); j++)
                {
                    if (wells[j, i] != null)
                    {
                        Replicate r = wells[j, i].Replicate;
                        if (r != null)
                        {
                            Sample s = r.GetReaderSample();
                            if (s != null)
                            {
                                builder.Append(FormatCell(s.SampleType.ToString()));
                            }
                            else
                            {
                                builder.Append(FormatCell("_s_"));
                            }
                        }
                        else
                        {
                            builder.Append(FormatCell("   "));
                        }
                    }
                    else
                    {
                        builder.Append(FormatCell("   "));
                    }
                }
                builder.AppendLine();
                builder.Append("[  ]");
                for (int j = 0; j < wells.GetLength(0); j++)
                {
                    builder.Append(FormatCell(values[j, i]));
                }
                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// A null entry prints as a blank cell, so unset wells stay visually empty.
        /// </summary>
        public static string FormatWellArray(uint?[,] wells)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[  ]");
            for (int i = 0; i < wells.GetLength(0); i++)
            {
                builder.Append(string.Format("[{0:d2}] ", i));
            }
            builder.AppendLine();

            for (int i = 0; i < wells.GetLength(1); i++)
            {
                builder.Append(string.Format("[{0:d2}]", i));
                for (int j = 0; j < wells.GetLength(0); j++)
                {
                    builder.Append(FormatCell(wells[j, i]));
                }
                builder.AppendLine();
            }

            return builder.ToString();
        }

        public static string FormatWellArray(bool?[,] wells)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[  ]");
            for (int i = 0; i < wells.GetLength(0); i++)
            {
                builder.Append(string.Format("[{0:d2}] ", i));
            }
            builder.AppendLine();

            for (int i = 0; i < wells.GetLength(1); i++)
            {
                builder.Append(string.Format("[{0:d2}]", i));
                for (int j = 0; j < wells.GetLength(0); j++)
                {
                    builder.Append(FormatCell(wells[j, i]));
                }
                builder.AppendLine();
            }

            return builder.ToString();
        }

        /// <summary>
        /// Pads with three spaces and keeps the first three characters, left-aligning and
        /// truncating: "Standard" gives "[Sta]", "ab" gives "[ab ]", and null or empty gives "[
        /// ]". The ":3" format is ignored for a string argument.
        /// </summary>
        public static string FormatCell(string str)
        {
            str += "   ";
            return string.Format("[{0:3}]", str.Substring(0, 3));
        }

        /// <summary>
        /// Prefixes three spaces and keeps the last three characters, right-aligning numbers: 5
        /// gives "[  5]", 42 gives "[ 42]", and 1234 keeps only its last three digits, "[234]".
        /// </summary>
        public static string FormatCell(uint u)
        {
            string str = "   " + u;
            return string.Format("[{0:3}]", str.Substring(str.Length - 3, 3));
        }

        public static string FormatCell(uint? u)
        {
            // Null keeps only the padding, giving "[   ]"; otherwise this works like the uint
            // overload.
            string str = "   ";
            if (u != null)
            {
                str += u.Value;
            }
            return string.Format("[{0:3}]", str.Substring(str.Length - 3, 3));
        }

        public static string FormatCell(bool? u)
        {
            // True shows as "[  t]", false as "[  f]" and null as a blank cell.
            string str = "   ";
            if (u != null)
            {
                if (u.Value)
                {
                    str += "t";
                }
                else
                {
                    str += "f";
                }
            }
            return string.Format("[{0:3}]", str.Substring(str.Length - 3, 3));
        }

        public static void VisualizeResultTree(Protocol protocol, string message = null)
        {
            // The result tree lists result steps as well as protocol steps, so result steps appear
            // under their protocol parents.
            VisualizeTree(protocol, false, message);
        }

        public static void VisualizeProtocolTree(Protocol protocol, string message = null)
        {
            VisualizeTree(protocol, true, message);
        }

        public static void PrintChilds(List<Step> steps, Step step, int level)
        {
            // Starting with step null selects the root steps. The walk is depth-first: each child
            // is emitted before its own children, and siblings are ordered by OrderNumber. Steps
            // whose Parent is not in the list are never reached, and a cycle in Parent links would
            // recurse without end.
            foreach (var item in steps.Where(s => s.Parent == step).OrderBy(s => s.OrderNumber))
            {
                PrintNode(item, level);
                PrintChilds(steps, item, level + 1);
            }
        }

        public static void PrintNode(Step step, int level)
        {
            StringBuilder builder = new StringBuilder();
            // Each level indents by eight spaces, followed by "[OrderNumber: Type: "Name"]", e.g.
            // "[2: Read: "Absorbance"]" at level 0.
            for (int i = 0; i < level; i++)
            {
                builder.Append("        ");
            }

            builder.Append(string.Format("[{0}: {1}: \"{2}\"]", step.OrderNumber, step.Type.ToString(), step.Name));            
        }

        public static void VisualizeWellGrid(IEnumerable<Tuple<uint, uint>> points, int columns, int rows)
        {
            bool[,] grid = new bool[columns, rows];
            foreach (var p in points)
            {
                // Item1 is the column and Item2 the row; a point outside the given size throws
                // IndexOutOfRangeException.
                grid[p.Item1, p.Item2] = true;
            }


        }

        public static string FormatBoolArray(bool[] array)
        {
            // A single array becomes one column, so its elements are printed as rows.
            return FormatBoolArray(new bool[][] { array });
        }

        public static string FormatBoolArray(bool[,] boolArray)
        {
            // Copies into a jagged array whose outer index is the column, the shape the jagged
            // overload expects.
            bool[][] result = new bool[boolArray.GetLength(0)][];
            for (int i = 0; i < boolArray.GetLength(0); i++)
            {
                result[i] = new bool[boolArray.GetLength(1)];
                for (int j = 0; j < boolArray.GetLength(1); j++)
                {
                    result[i][j] = boolArray[i, j];
                }
            }

            return FormatBoolArray(result);
        }

        public static string FormatBoolArray(bool[][] boolArray)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[  ]");
            // The outer length is the column count and the first inner array's length is the row
            // count, so every inner array must be at least that long. An empty outer array throws
            // at boolArray[0].
            int columnCount = boolArray.Length;
            for (int c = 0; c < columnCount; c++)
            {
                builder.Append(string.Format("[{0:d2}]", c));
            }
            builder.AppendLine(string.Empty);

            int rowCount = boolArray[0].Length;
            for (int r = 0; r < rowCount; r++)
            {
                builder.Append(string.Format("[{0:d2}]", r));
                for (int c = 0; c < columnCount; c++)
                {
                    if (boolArray[c][r])
                    {
                        builder.Append("[x] ");
                    }
                    else
                    {
                        builder.Append("[ ] ");
                    }
                }
                builder.AppendLine();
            }

            return builder.ToString();
        }

        private static void VisualizeTree(Protocol protocol, bool isProtocolTree, string message = null)
        {
            List<Step> steps = new List<Step>();
            // Both step lists are copied into new List<Step> instances, so the combined list below
            // does not add to the protocol's own lists.
            List<Step> pSteps = protocol.ProtocolSteps.ConvertAll<Step>(x => x);
            List<Step> rSteps = protocol.ResultSteps.ConvertAll<Step>(x => x);

            if (isProtocolTree)
            {
                steps = pSteps;
                
            }
            else
            {
                // Protocol steps come first, so result steps whose Parent is a protocol step can
                // be found as that step's children.
                steps.AddRange(pSteps);
                steps.AddRange(rSteps);
            }

            PrintChilds(steps, null, 0);
        }
    }
}
