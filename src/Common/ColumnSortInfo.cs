namespace Brimerel.MIP.Platform.Common
{
    /// <summary>
    /// Sort settings of one summary-table column; the summary layout keeps a list of them per item.
    /// </summary>
    public class ColumnSortInfo
    {
    }
}
