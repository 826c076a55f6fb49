using System.Windows;
using System.Windows.Controls;

namespace UI.WpfCore.Colorizer;

/// <summary>
/// Serves as the basis of what columns, index and span the column is given. 
/// Contains special logic for the color bar as to what to do if the user has more tick marks on the window.
/// </summary>
public class ColorBoxColumnSettings
{
    private readonly Grid _grid;

    /// <summary>
    /// Private, so instances come only from SetupColumnSettings and always have their columns
    /// built.
    /// </summary>
    private ColorBoxColumnSettings(Grid grid)
    {
        _grid = grid;
    }

    /// <summary>
    /// Logic which determines the columns, widths, span and index.
    /// </summary>
    public static ColorBoxColumnSettings SetupColumnSettings(Grid grid)
    {
        var colSettings = new ColorBoxColumnSettings(grid);
        colSettings.SetupColumns();
        return colSettings;
    }

    /// <summary>
    /// Gets the index where the color bar is located in the grid
    /// </summary>
    public int ColorBarIndex { get; private set; }
    /// <summary>
    /// Gets the index where the labels are located int he grid.
    /// </summary>
    public int LabelIndex { get; private set; }
    /// <summary>
    /// Sets the index where the ticks will be drawn of system gagues.  This is the same index as where the color bar is located.
    /// </summary>
    public int TickIndex { get { return ColorBarIndex; } } //The tick index is the same as the color bar index, but there can be multiple ticks.
    /// <summary>
    /// The number of columns the ticks will be drawed over.  If :tick mark index is 20, span should be 2, it will be drawed over 20 and 21.
    /// </summary>
    public int TickSpan { get { return 2; } }

    /// <summary>
    /// Sets up columns in the inputted grid.
    /// </summary>
    private void SetupColumns()
    {
        // Clearing first means repeated setup on the same grid gives the same indices. The
        // resulting columns are Pad1 0 (star), Bar 1 (20 px), ColorBarSpan0 2 (10 px), LabelColumn
        // 3 (auto) and MorePadding 4 (1 px). So ColorBarIndex is 1 and LabelIndex is 3.
        _grid.ColumnDefinitions.Clear();
        // The star column takes all leftover width, which pushes the bar and labels to the right
        // edge.
        var padding = new ColumnDefinition { Name="Pad1", Width = new GridLength(1, GridUnitType.Star) };
        int unusedIndex;
        AddColumn(padding, out unusedIndex);
        var colorBarDefinition = new ColumnDefinition { Name="Bar", Width = new GridLength(20), MaxWidth = 20 };
        int colorbarIndex;
        AddColumn(colorBarDefinition, out colorbarIndex);
        ColorBarIndex = colorbarIndex;
        // Adds TickSpan - 1 extra columns after the bar, so a tick starting at TickIndex and
        // spanning TickSpan columns stays inside the grid. With TickSpan 2, it covers columns 1
        // and 2, which is 30 px.
        for (int i = 0; i < TickSpan - 1; i++)
        {
            var colorBarDefinitionSpan = new ColumnDefinition { Name=string.Format("ColorBarSpan{0}", i), Width = new GridLength(10), MaxWidth = 10 };
            AddColumn(colorBarDefinitionSpan, out unusedIndex);
        }
        var labelCol = new ColumnDefinition { Name="LabelColumn", Width = GridLength.Auto };
        int labelIndex;
        AddColumn(labelCol, out labelIndex);
        LabelIndex = labelIndex;
        var morePadding = new ColumnDefinition { Name="MorePadding", Width = new GridLength(1, GridUnitType.Pixel) };
        AddColumn(morePadding, out unusedIndex);
    }

    /// <summary>
    /// The new column's index is Count - 1, because columns are only ever appended after the Clear.
    /// </summary>
    private void AddColumn(ColumnDefinition columnDefinition, out int columnIndex)
    {
        _grid.ColumnDefinitions.Add(columnDefinition);
        columnIndex = _grid.ColumnDefinitions.Count - 1;
    }
}
