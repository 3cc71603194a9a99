/*
 * Stores per-summary-item column sort orders. Keys are SummaryItemHandle values, so a handle
 * freshly obtained from an item finds that item's stored order.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Xml.Serialization;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public class SummaryLayout
    {
        public SummaryLayout()
        {
            ColumnFieldSortOrder = new Dictionary<SummaryItemHandle, List<ColumnSortInfo>>();
        }

        public Dictionary<SummaryItemHandle, List<ColumnSortInfo>> ColumnFieldSortOrder { get; set; }
    }
}
