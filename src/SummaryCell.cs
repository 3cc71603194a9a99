/*
 * A summary table cell pairing display content with an optional numeric value and a style. NaN as
 * Value means "no number", and it switches sorting from numeric to text order.
 */
using System;

namespace Brimerel.MIP.Platform.Domain
{
    public class SummaryCell : IComparable
    {
        public SummaryCell(object displayData)
            : this(displayData, double.NaN, new SummaryCellStyle())
        {
        }

        public SummaryCell(object displayData, SummaryCellStyle style)
            : this(displayData, double.NaN, style)
        {
        }

        public SummaryCell(object displayData, double value)
            : this(displayData, value, new SummaryCellStyle())
        {
        }

        public SummaryCell(object displayData, double value, SummaryCellStyle style)
        {
            DisplayData = displayData;
            Value = value;
            Style = style;
        }

        public object DisplayData { get; set; }

        public double Value { get; set; }

        public SummaryCellStyle Style { get; set; }

        public override string ToString()
        {
            if (DisplayData == null)
            {
                return string.Empty;
            }
            return DisplayData.ToString();
        }

        /// <summary>
        /// Compares numerically when both cells have a value, else by ToString text. Values 2 and
        /// 10 sort 2 before 10, but as text "10" sorts before "2". A non-SummaryCell argument, or
        /// null, compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            var other = obj as SummaryCell;
            if (other == null)
            {
                return 0;
            }

            if (double.IsNaN(Value) || double.IsNaN(other.Value))
            {
                return ToString().CompareTo(other.ToString());
            }
            return Value.CompareTo(other.Value);
        }
    }
}
