/*
 * Models a square grid of odd size. Each cell is marked visible when it falls inside the circle
 * inscribed in the grid. The size is checked to be a positive odd number both in the constructor
 * and in UpdateSize. GetPoints then builds a fresh WellPoint array from the current size, asking
 * the overridable PointInsideWell for each cell's visibility.
 */
using System;
using System.Linq;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain.General
{
    public class WellGrid : NotifyBaseClass
    {
        public WellGrid(int gridDimension)
        {
            // The dimension must be positive and odd, so the grid's centre falls on a single cell
            // at index (d-1)/2; 4 is rejected and 5 is accepted.
            if (gridDimension < 1)
            {
                throw new ArgumentOutOfRangeException("gridDimension");
            }
            if (gridDimension % 2 == 0)
            {
                throw new ArgumentException("Grid dimension cannot be devideable by 2.");
            }
            GridDimension = gridDimension;
        }

        public int GridDimension
        {
            get { return Get<int>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Updates the size of well Grid.
        /// </summary>
        /// <param name="gridDimension">The size of the grid.</param>
        public void UpdateSize(int gridDimension)
        {
            // Same rules as the constructor; arrays already returned by GetPoints keep the old
            // layout, so callers must fetch points again after a resize.
            if (gridDimension < 1)
            {
                throw new ArgumentOutOfRangeException("gridDimension");
            }
            if (gridDimension % 2 == 0)
            {
                throw new ArgumentException("Grid dimension cannot be devideable by 2.", "gridDimension");
            }
            GridDimension = gridDimension;
        }

        public WellPoint[,] GetPoints()
        {
            // Each call builds new WellPoint objects with IsSelected false, so selections made on
            // an earlier array are not carried over.
            int dimension = GridDimension;
            return CreatePoints(dimension, dimension);
        }

        protected WellPoint[,] CreatePoints(int x, int y)
        {
            if (x <= 0)
            {
                throw new ArgumentOutOfRangeException("x");
            }
            if (y <= 0)
            {
                throw new ArgumentOutOfRangeException("y");
            }
            // Only square grids are built, since PointInsideWell measures both axes against the
            // single GridDimension.
            if (x != y)
            {
                throw new ArgumentException("Number of columns is different than number of rows.");
            }
            WellPoint[,] points = new WellPoint[x, y];
            foreach (int column in Enumerable.Range(0, x))
            {
                foreach (int row in Enumerable.Range(0, y))
                {
                    // The array is indexed by zero-based column and row, while WellPoint stores
                    // them one-based.
                    var point = new WellPoint(column, row);
                    point.IsVisible = PointInsideWell(point);
                    point.IsSelected = false;
                    points[column, row] = point;
                }
            }
            return points;
        }

        protected virtual bool PointInsideWell(WellPoint wellPoint)
        {
            if (wellPoint == null)
            {
                throw new ArgumentNullException("wellPoint");
            }
            // The size rules are checked again against the current GridDimension; they throw
            // InvalidOperationException because the fault lies in the object's state, not in the
            // argument.
            if (GridDimension <= 0)
            {
                throw new InvalidOperationException("Invalid amount of columns in the well grid.");
            }
            if (GridDimension % 2 == 0)
            {
                throw new InvalidOperationException("Invalid amount of columns in the well grid.");
            }
            if (GridDimension == 1)// special case filter a lonely one point
            {
                return true;
            }
            //find (0,0), also aka move the (0,0) to the right bottom corner of first point.
            int zeroAxisN = (GridDimension - 1) / 2;
            // WellPoint coordinates are one-based, so subtracting 1 returns to the array index
            // before measuring the distance from the centre index zeroAxisN; for dimension 5 the
            // centre is 2, and corner (0,0) gives X = 2, Y = 2.
            int shiftedColumn = Math.Abs(wellPoint.Column - 1 - zeroAxisN);
            int shiftedRow = Math.Abs(wellPoint.Row - 1 - zeroAxisN);
            int X = shiftedColumn;
            int Y = shiftedRow;
            //filter by circle equation.
            double radius = (GridDimension - 1) / 2d;
            // Continuing the example, the radius is 2: the corner gives 8 > 4 and is hidden, while
            // edge midpoint (0,2) gives 4 <= 4 and is shown; with dimension 3 only the four
            // corners are hidden.
            return X * X + Y * Y <= radius * radius;
        }
    }
}
