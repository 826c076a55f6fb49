using System.Linq;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace UI.WpfCore.Spreadsheet.Views.Behavior.SelectionSync.Converter;

/// <summary>
///     Converts cell indices to merged cell ranges
/// </summary>
public static class CellRangeConverter
{
    /// <summary>
    ///     Converts a list of cell indices to a list of cell ranges Adjacent cells (both horizontally and vertically) are
    ///     merged into ranges
    /// </summary>
    /// <param name="cellIndices">List of individual cell indices</param>
    /// <returns>List of ranges where adjacent cells are merged</returns>
    public static List<CellRange> ConvertToRanges(List<CellIndex> cellIndices)
    {
        if (cellIndices == null || !cellIndices.Any())
        {
            return [];
        }

        // Sorting by row, then column, gives every row group its cells in column order, so each
        // row group yields left-to-right runs.
        var sortedIndices = cellIndices.OrderBy(c => c.RowIndex)
            .ThenBy(c => c.ColumnIndex)
            .ToList();
        var initialRanges = new List<CellRange>();

        foreach (var row in sortedIndices.GroupBy(c => c.RowIndex))
        {
            var rowIndex = row.Key;
            var colIndices = row.Select(c => c.ColumnIndex)
                .OrderBy(c => c)
                .ToList();

            var startCol = colIndices[0];
            var endCol = startCol;

            // Splits one row into runs of consecutive columns. For example, columns 2,3,4,7 in row
            // 5 give the runs 5:2-4 and 5:7-7. A repeated column starts a new single-cell run
            // because it never equals endCol + 1.
            for (var i = 1; i < colIndices.Count; i++)
            {
                if (colIndices[i] == endCol + 1)
                {
                    endCol = colIndices[i];
                }
                else
                {
                    initialRanges.Add(new CellRange(rowIndex, startCol, rowIndex, endCol));
                    startCol = colIndices[i];
                    endCol = startCol;
                }
            }

            // The last open run of each row is only added after the loop, so a row with a single
            // cell still yields one range.
            initialRanges.Add(new CellRange(rowIndex, startCol, rowIndex, endCol));
        }

        return MergeVerticallyAdjacentRanges(initialRanges);
    }

    /// <summary>
    ///     Merges ranges that are vertically adjacent and have same column bounds
    /// </summary>
    private static List<CellRange> MergeVerticallyAdjacentRanges(List<CellRange> ranges)
    {
        if (ranges.Count <= 1)
        {
            return ranges;
        }

        // Ranges with the same column bounds are sorted next to each other and then ordered by
        // row, so a single pass can join vertical neighbours. Ranges whose column bounds differ at
        // all are never merged.
        var sortedRanges = ranges.OrderBy(r => r.FromIndex.ColumnIndex)
            .ThenBy(r => r.ToIndex.ColumnIndex)
            .ThenBy(r => r.FromIndex.RowIndex)
            .ToList();

        var finalRanges = new List<CellRange>();
        var currentRange = sortedRanges[0];

        for (var i = 1; i < sortedRanges.Count; i++)
        {
            var nextRange = sortedRanges[i];

            // A merge only happens when the next range starts directly on the row after the
            // current one ends. For example, 1:2-4 and 2:2-4 become 1-2:2-4, while a gap row keeps
            // the ranges separate.
            if (currentRange.FromIndex.ColumnIndex == nextRange.FromIndex.ColumnIndex &&
                currentRange.ToIndex.ColumnIndex == nextRange.ToIndex.ColumnIndex &&
                currentRange.ToIndex.RowIndex + 1 == nextRange.FromIndex.RowIndex)
            {
                currentRange = new CellRange(currentRange.FromIndex.RowIndex, currentRange.FromIndex.ColumnIndex,
                    nextRange.ToIndex.RowIndex, currentRange.ToIndex.ColumnIndex);
            }
            else
            {
                finalRanges.Add(currentRange);
                currentRange = nextRange;
            }
        }

        finalRanges.Add(currentRange);
        return finalRanges;
    }
}
