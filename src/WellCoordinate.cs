using System;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Zero-based well position. The string constructor sets X from the digits and Y from the
    /// letters.
    /// </summary>
    public class WellCoordinate : IEquatable<WellCoordinate>, IComparable
    {
        public WellCoordinate()
        { }

        public WellCoordinate(int x, int y)
        {
            X = x;
            Y = y;
        }

        public WellCoordinate(string coordinate)
        {
            // Letters and digits are pulled out wherever they sit, so "b12" and "12B" give the
            // same result. No letters or no digits throws.
            var colString = new string(coordinate.ToUpper().Where(char.IsLetter).ToArray()); // extract part containing the letters
            var rowNumber = Convert.ToInt32(new string(coordinate.ToUpper().Where(char.IsDigit).ToArray())); //extract the part containing the digits
            // "B12" gives X=11 and Y=1.
            X = rowNumber - 1; // well row's start at index 0
            var indA = Char.ConvertToUtf32("A", 0); // use 'A' as a base 
            var divisionConst = (Char.ConvertToUtf32("Z", 0) - indA) + 1; // we need it for the multiplication in the case there are 2 letters

            // Letters count from A=1; with two letters the value is first*26+second, so "AB" gives
            // 28 and Y becomes 27. Letters after the second are ignored.
            var colVal = (Char.ConvertToUtf32(colString[0].ToString(), 0) - indA) + 1; // 1. get the value of the current char
            if (colString.Length > 1) // 2. we have to multiply it with the previous char and add the value of the current char
            {
                var secondCharValue = (Char.ConvertToUtf32(colString[1].ToString(), 0) - indA) + 1;
                colVal = colVal * divisionConst + secondCharValue;
            }
            Y = colVal - 1; // column's start at index 0
        }
        public int X { get; set; }
        public int Y { get; set; }

        public bool Equals(WellCoordinate other)
        {
            return other != null && other.X == this.X && other.Y == this.Y;
        }

        public override bool Equals(object obj)
        {
            WellCoordinate other = obj as WellCoordinate;
            if (other == null)
            {
                return false;
            }
            else
            {
                return Equals(other);
            }
        }

        public override int GetHashCode()
        {
            var hash = 23;
            hash = hash * 31 + X.GetHashCode();
            hash = hash * 31 + Y.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return string.Format("({0},{1})", X, Y);
        }

        /// <summary>
        /// Orders by X, then by Y. A null or non-WellCoordinate argument throws.
        /// </summary>
        public int CompareTo(object o)
        {
            WellCoordinate other = o as WellCoordinate;

            if (X < other.X || (X == other.X && Y < other.Y))
            {
                return -1;
            }

            if (X > other.X || (X == other.X && Y > other.Y))
            {
                return 1;
            }

            if (X == other.X && Y == other.Y)
            {
                return 0;
            }

            return 1;
        }
    }
}
