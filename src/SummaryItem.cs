/*
 * Describes one summary table: its type, the id of the item it relates to, its columns, and its
 * rows. SummaryItemHandle reduces an item to Type plus RelatedId with value equality, so handles
 * can key dictionaries such as SummaryLayout's sort orders.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class SummaryItem
    {
        /// <summary>
        /// Starts with empty, mutable column and row lists to be filled later.
        /// </summary>
        public SummaryItem(SummaryItemType type)
            : this(type, new List<Tuple<string, string>>(), new List<Tuple<string, string>>(), new List<IDictionary<string, SummaryCell>>())
        {
        }

        public SummaryItem(SummaryItemType type, IList<Tuple<string, string>> fixedColumns, IList<Tuple<string, string>> stepColumns, IList<IDictionary<string, SummaryCell>> rows)
        {
            Type = type;
            FixedColumns = fixedColumns;
            StepColumns = stepColumns;
            Rows = rows;
        }

        /// <summary>
        /// A new handle is built on every read. It is equal to earlier ones for the same Type and
        /// RelatedId, but it is not the same object.
        /// </summary>
        public SummaryItemHandle Handle
        {
            get { return GetHandle(); }
        }

        public string Name { get; set; }

        public SummaryItemType Type { get; private set; }

        public Guid RelatedId { get; set; }

        public IList<Tuple<string, string>> FixedColumns { get; set; }

        public IList<Tuple<string, string>> StepColumns { get; set; }

        /// <summary>
        /// Each row maps a string key to its cell.
        /// </summary>
        public IList<IDictionary<string, SummaryCell>> Rows { get; set; }

        protected virtual SummaryItemHandle GetHandle()
        {
            return new SummaryItemHandle(this);
        }
    }

    public class SummaryItemHandle
    {
        /// <summary>
        /// Parameterless constructor so the handle can be created by serializers or by setting
        /// properties.
        /// </summary>
        public SummaryItemHandle()
        {
        }

        public SummaryItemHandle(SummaryItem item)
        {
            Type = item.Type;
            RelatedId = item.RelatedId;
        }

        public SummaryItemType Type { get; set; }

        public Guid RelatedId { get; set; }

        /// <summary>
        /// Value equality on Type and RelatedId, with a matching GetHashCode, so two handles for
        /// the same item find the same dictionary entry.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as SummaryItemHandle;
            if (other == null)
            {
                return false;
            }

            return Type.Equals(other.Type) && RelatedId.Equals(other.RelatedId);
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode() ^ RelatedId.GetHashCode();
        }
    }
}
