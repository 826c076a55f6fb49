/*
 * Lays out report tables as WPF Grids and adds each one to the page flow of a WpfReportGenerator,
 * inserting page breaks when the remaining page height runs out. SetupNewTable either starts a
 * fresh grid with a title and column-header row, or consolidates by appending only a title row to
 * the current grid when the column format matches the previous table. AddRow, AddCustomViewRow and
 * SetCell then fill the last row, and FinalizeTableBorderAndMargin closes the table.
 * _currentTable, _rowHeight and _lastTableFormat are shared across these calls, so a table must be
 * set up before rows or cell styling are applied. Every grid change is made inside
 * Dispatcher.Invoke.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables.Components;
using UI.Injection;
using UI.WpfCore.Converters;
using UI.WpfCore.Services;

namespace UI.Reporting.Wpf.ReportGenerator;

public class WpfTableReportProvider : TableReportProvider
{
    /// <summary>
    /// The grid that receives all rows and cells. It is replaced on each non-consolidated setup and
    /// on each page break, and it is null until the first setup, so NumberOfColumns and
    /// NumberOfRows need a table to exist first.
    /// </summary>
    private Grid _currentTable;
    /// <summary>
    /// Estimated height of one row, measured as the height of a new grid holding only its title
    /// row. It is reused by the page-break checks in SetupNewTable and EnsureTableFits, and it is 0
    /// before the first table is measured.
    /// </summary>
    private double _rowHeight;
    private readonly WpfReportGenerator _reportGenerator;
    /// <summary>
    /// True when the current setup appends to the existing grid instead of creating one; this drops
    /// the title's top border and skips the column-header row.
    /// </summary>
    private bool _consolidatingTables;
    /// <summary>
    /// Set by a page break so the next setup cannot consolidate and must redraw the column headers
    /// on the new page; cleared once a header row has been built.
    /// </summary>
    private bool _pageBreakRequiresTableFormatting;

    /// <summary>
    /// Resolved from the IoC container on every access rather than cached.
    /// </summary>
    private IDispatcher Dispatcher => IoC.Current.Container.GetInstance<IDispatcher>();

    public WpfTableReportProvider(WpfReportGenerator reportGenerator)
        => _reportGenerator = reportGenerator;

    public override int NumberOfColumns => _currentTable.ColumnDefinitions.Count;
    public override int NumberOfRows => _currentTable.RowDefinitions.Count;

    /// <summary>
    /// The first column is star-sized, so it takes the leftover width, and the other columns are
    /// sized to their content. The grid is handed to the report generator at once, so rows added
    /// later appear inside an element that is already on the page.
    /// </summary>
    private void InitCurrentTable(List<string> cols)
    {
        _currentTable = new()
        {
            Background = null,
            HorizontalAlignment = HorizontalAlignment.Stretch
        };

        for (int i = 0; i < cols.Count; i++)
            _currentTable.ColumnDefinitions.Add(new()
            {
                Width = new GridLength(1, i == 0 ? GridUnitType.Star : GridUnitType.Auto)
            });

        _reportGenerator.AddElement(_currentTable);
    }

    /// <summary>
    /// The title background spans two rows, the title row and the column-header row below it, plus
    /// all columns, so both rows share the header color. When consolidating, its top border is 0 so
    /// it joins the table above without a double edge.
    /// </summary>
    private void AddTitleRow(string title, string iconResource, string datumLabel, int columnCnt)
    {
        _currentTable.RowDefinitions.Add(new RowDefinition());
        int titleRow = _currentTable.RowDefinitions.Count - 1;

        var titleBackground = new Border
        {
            Background = new SolidColorBrush(ReportGenerator.HeaderColor),
            BorderBrush = new SolidColorBrush(ReportGenerator.BorderColor),
            BorderThickness = new Thickness(2, _consolidatingTables ? 0 : 2, 2, 0)
        };
        Grid.SetColumn(titleBackground, 0);
        Grid.SetRow(titleBackground, titleRow);
        Grid.SetRowSpan(titleBackground, 2);
        Grid.SetColumnSpan(titleBackground, columnCnt);
        _currentTable.Children.Add(titleBackground);

        var titleStackPnl = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(5, 2, 5, 2)
        };
        Grid.SetColumn(titleStackPnl, 0);
        Grid.SetRow(titleStackPnl, titleRow);
        Grid.SetColumnSpan(titleStackPnl, columnCnt);
        _currentTable.Children.Add(titleStackPnl);

        if (iconResource != null)
        {
            // FindResource throws when the key is not found; the type test only skips resources
            // that are not ControlTemplates.
            if (Application.Current?.FindResource(iconResource) is ControlTemplate iconTemplate)
            {
                var iconContent = new ContentControl
                {
                    Template = iconTemplate,
                    Margin = new Thickness(0, 0, 3, 0),
                    Height = 10
                };
                // Supplies a local PrimaryForegroundBrush so the icon template can resolve its
                // foreground to the contrast color against the header background.
                iconContent.Resources.Add("PrimaryForegroundBrush",
                    new SolidColorBrush(ReportGenerator.ContrastForegroundColor));
                titleStackPnl.Children.Add(iconContent);
            }
        }

        var titleBlock = new TextBlock
        {
            Foreground = Brushes.White,
            FontFamily = TitleFont,
            FontSize = 10.0,
            FontWeight = FontWeights.Bold,
            Text = title,
            VerticalAlignment = VerticalAlignment.Center,
            LineHeight = double.NaN
        };
        titleStackPnl.Children.Add(titleBlock);

        if (!string.IsNullOrWhiteSpace(datumLabel))
        {
            var datumLabelBorder = new Border()
            {
                BorderBrush = Brushes.White,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(2),
                BorderThickness = new Thickness(1)
            };
            var datumLabelTB = new TextBlock()
            {
                Text = datumLabel,
                FontFamily = GdtFont,
                Foreground = Brushes.White,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(2, 1, 2, 1),
                FontSize = 10.0,
                FontWeight = FontWeights.Bold,
                LineHeight = double.NaN
            };
            datumLabelBorder.Child = datumLabelTB;
            titleStackPnl.Children.Add(datumLabelBorder);
        }
    }

    /// <summary>
    /// Starts a new page and a fresh grid with the last table's columns. It then forces the next
    /// setup to build a full header instead of consolidating.
    /// </summary>
    private void AddPageBreakInTableFlow()
    {
        _reportGenerator.InitializeNewPage();
        InitCurrentTable(GetColumnsFromFormat(_lastTableFormat.ColumnFormat));
        _consolidatingTables = false;
        _pageBreakRequiresTableFormatting = true;
    }

    public override void SetupNewTable(string title, ColumnFormats columnFormat, string iconResource = null,
        string datumLabel = null, string headerText = null)
    {
        // Consolidation needs four things: the provider allows it, the generator requests it, the
        // previous format's column format equals the new one, and no page break is pending. With
        // no previous table, the null-conditional yields null, which is not true, so the result is
        // false.
        _consolidatingTables = AllowConsolidation && _reportGenerator.ConsolidateTables
                               && _lastTableFormat?.ColumnFormat.Equals(columnFormat) == true
                               && !_pageBreakRequiresTableFormatting;

        _lastTableFormat = new(title, columnFormat, iconResource, datumLabel);

        Dispatcher.Invoke(() =>
        {
            // The previous table was closed with a 2-thick bottom border. Resetting the last row's
            // borders to 1 and its bottom margins to 0 makes the appended title continue the grid
            // instead of looking like a second table.
            if (_consolidatingTables)
            {
                //Adjust margins from previous table
                var lastRowsGridElements = _currentTable
                    .FindVisualChildren<FrameworkElement>()
                    .Where(b => Grid.GetRow(b) == _currentTable.RowDefinitions.Count - 1).ToList();

                foreach (var element in lastRowsGridElements)
                {
                    element.Margin = new Thickness(element.Margin.Left, element.Margin.Top, element.Margin.Right, 0);
                    if (element is Border border)
                    {
                        border.BorderThickness = new Thickness(
                            border.BorderThickness.Left, border.BorderThickness.Top, border.BorderThickness.Right, 1);
                    }
                }

                // The re-measure keeps the table's desired size, and so the generator's available
                // height, in step with the changed borders.
                _reportGenerator.MeasureUiElement(_currentTable); //Tell panel to update its DesiredSize after border changes
            }

            // A new table needs room for a title, a header and one data row (3 × _rowHeight). A
            // consolidated one needs only a title and one row (2 ×). For example, with _rowHeight
            // 14 and 40 available, a new table needs 42 and breaks, while a consolidated one needs
            // 28 and stays. On the first call _rowHeight is still 0, so only a page with no space
            // left forces the break.
            if (_reportGenerator.AvailableHeight == 0.0  //Case where new first table starts on new page
                || _rowHeight * (_consolidatingTables ? 2 : 3) > _reportGenerator.AvailableHeight)
            {
                AddPageBreakInTableFlow();
            }

            var cols = GetColumnsFromFormat(columnFormat);

            // When consolidating, the title row is appended to the existing grid, which keeps the
            // previous table's column definitions.
            if (!_consolidatingTables) InitCurrentTable(cols);

            AddTitleRow(title, iconResource, datumLabel, cols.Count);

            if (!_consolidatingTables)
            {
                // Measure header row height (icon + text + possible datum label) to calculate remaining available height
                // after table.
                _rowHeight = _reportGenerator.MeasureUiElement(_currentTable).Height;

                //Column Headers
                _currentTable.RowDefinitions.Add(new RowDefinition());

                // Header cells are placed in row 1 because a new grid holds only the title row at
                // index 0. Padding is 3 on the table's outer edges and 12 between columns,
                // matching the data cells set in SetCell.
                for (int i = 0; i <= cols.Count - 1; i++)
                {
                    bool isFirstColumn = i == 0;
                    bool isLastColumn = i == cols.Count - 1;

                    var cell = new Border()
                    {
                        BorderBrush = Brushes.Black,
                        BorderThickness = new Thickness(0, 0, 0, 1),
                        Padding = new Thickness(isFirstColumn ? 3 : 12, 2, isLastColumn ? 3 : 12, 2)
                    };
                    Grid.SetColumn(cell, i);
                    Grid.SetRow(cell, 1);
                    _currentTable.Children.Add(cell);
                    var txtBlock = new TextBlock
                    {
                        Text = i == 0 && headerText != null ? headerText : cols[i],
                        FontSize = 9.0,
                        FontFamily = HeaderFont,
                        Foreground = Brushes.White,
                        LineHeight = double.NaN,
                        FontWeight = FontWeights.Bold,
                        HorizontalAlignment = isFirstColumn ? HorizontalAlignment.Left : HorizontalAlignment.Right,
                        Tag = "Data"
                    };
                    cell.Child = txtBlock;
                }

                _pageBreakRequiresTableFormatting = false;
            }
        });
    }

    /// <summary>
    /// Thickens the bottom border of every Border in the last row to 2 to mark where the table
    /// ends. It then adds an optional wrapped comment row spanning all columns, and finally a 20
    /// bottom margin to separate the table from the next element.
    /// </summary>
    public override void FinalizeTableBorderAndMargin(string comments = null)
    {
        Dispatcher.Invoke(() =>
        {
            //Correction to mark end of table
            var lastRowCells = _currentTable
                .FindVisualChildren<Border>()
                .Where(b => Grid.GetRow(b) == _currentTable.RowDefinitions.Count - 1).ToList();

            foreach (var cell in lastRowCells)
            {
                cell.BorderThickness = new Thickness
                    (cell.BorderThickness.Left, cell.BorderThickness.Top, cell.BorderThickness.Right, 2);
            }

            if (!string.IsNullOrWhiteSpace(comments))
            {
                var comment = new TextBlock
                {
                    Text = comments,
                    FontFamily = RobotoMonoFont,
                    FontSize = 9.0,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                };

                // If the comment is taller than the space left, it moves to a new page under a
                // re-created title built from the stored format.
                if (_reportGenerator.MeasureUiElement(comment).Height > _reportGenerator.AvailableHeight)
                {
                    AddPageBreakInTableFlow();
                    SetupNewTable(_lastTableFormat);
                }

                _currentTable.RowDefinitions.Add(new RowDefinition());
                Grid.SetRow(comment, _currentTable.RowDefinitions.Count - 1);
                Grid.SetColumn(comment, 0);
                Grid.SetColumnSpan(comment, _currentTable.ColumnDefinitions.Count);
                _currentTable.Children.Add(comment);
            }

            _currentTable.Margin =
                new Thickness(_currentTable.Margin.Left, _currentTable.Margin.Top, _currentTable.Margin.Right, 20);
        });
    }

    /// <summary>
    /// Each column gets a cell. A missing or null argument becomes an empty string, and extra
    /// arguments are ignored. With 3 columns, AddRow("A", null) yields "A", "", "".
    /// </summary>
    public override void AddRow(params object[] args)
    {
        Dispatcher.Invoke(() =>
        {
            EnsureTableFits();

            // Auto height lets the row grow to its tallest cell.
            RowDefinition rd = new RowDefinition() { Height = GridLength.Auto };
            _currentTable.RowDefinitions.Add(rd);
            for (int i = 0; i < _currentTable.ColumnDefinitions.Count; i++)
                SetCell(i, (args.Length > i && args[i] != null) ? args[i] : "", 1);
        });
    }

    /// <summary>
    /// Measuring at the page width with unbounded height gives the view's natural height, which is
    /// then used instead of _rowHeight for the page-fit check.
    /// </summary>
    public override void AddCustomViewRow(FrameworkElement customView)
    {
        Dispatcher.Invoke(() =>
        {
            customView.Measure(new Size(_reportGenerator.AvailableWidth, double.PositiveInfinity));
            EnsureTableFits(customView.DesiredSize.Height);

            RowDefinition rd = new RowDefinition() { Height = GridLength.Auto };
            _currentTable.RowDefinitions.Add(rd);

            // One cell spans every column, with 2-thick side borders to match the table's outer
            // edges.
            var customViewCell = new Border()
            {
                BorderBrush = new SolidColorBrush(ReportGenerator.BorderColor),
                BorderThickness = new Thickness(2, 0, 2, 1),
                Background = new SolidColorBrush(ReportGenerator.DataCellBackground),
                Child = customView,
                Padding = new Thickness(3, 2, 3, 2),
            };

            Grid.SetRow(customViewCell, _currentTable.RowDefinitions.Count - 1);
            Grid.SetColumn(customViewCell, 0);
            Grid.SetColumnSpan(customViewCell, _currentTable.ColumnDefinitions.Count);

            _currentTable.Children.Add(customViewCell);
        });
    }

    /// <summary>
    /// Checks only when the generator is producing a report. Equals is used because double.NaN ==
    /// double.NaN is false, while NaN.Equals(NaN) is true. If the row won't fit, the current last
    /// row gets the 2-thick closing border before the table continues on a new page under a
    /// repeated title.
    /// </summary>
    private void EnsureTableFits(double customHeight = double.NaN)
    {
        if (_reportGenerator.ForReport)
        {
            var checkRowHeight = customHeight.Equals(double.NaN) ? _rowHeight : customHeight;
            if (checkRowHeight > _reportGenerator.AvailableHeight)
            {
                var cells = _currentTable.FindVisualChildren<Border>()
                    .Where(b => Grid.GetRow(b) == _currentTable.RowDefinitions.Count - 1).ToList();
                foreach (var cell in cells)
                    cell.BorderThickness =
                        new Thickness
                        (cell.BorderThickness.Left, cell.BorderThickness.Top, cell.BorderThickness.Right, 2);

                AddPageBreakInTableFlow();
                SetupNewTable(_lastTableFormat);
            }
        }
    }

    /// <summary>
    /// The cell always goes into the last row. Outer columns get a 2-thick side border and 3
    /// padding, inner columns get none and 12 padding, and every cell gets a 1-thick bottom line.
    /// </summary>
    public override void SetCell(int column, object value, int columnSpan = 1)
    {
        Dispatcher.Invoke(() =>
        {
            bool isFirstColumn = column == 0;
            bool isLastColumn = column == _currentTable.ColumnDefinitions.Count - 1;
            var cell = new Border()
            {
                BorderBrush = new SolidColorBrush(ReportGenerator.BorderColor),
                BorderThickness = new Thickness(isFirstColumn ? 2 : 0, 0, isLastColumn ? 2 : 0, 1),
                Background = new SolidColorBrush(ReportGenerator.DataCellBackground),
                Padding = new Thickness(isFirstColumn ? 3 : 12, 2, isLastColumn ? 3 : 12, 2)
            };
            Grid.SetColumn(cell, column);
            Grid.SetColumnSpan(cell, columnSpan);
            Grid.SetRow(cell, _currentTable.RowDefinitions.Count - 1);

            // The lookup runs before the new cell is added, so it can only return an earlier
            // Border at this column in the last row. Removing that Border first keeps one Border
            // per position, which the cell-styling lookups rely on.
            var oldCell = GetCellContents(column);
            if (oldCell != null)
                _currentTable.Children.Remove(oldCell);

            _currentTable.Children.Add(cell);

            if (value is CriteriaGDT criteria)
            {
                GDTCheckToy check = criteria.Check;
                // A one-entry map from the check to its first bucket holder is what the view model
                // needs to draw the feature control frame.
                var bucketHolder = new Dictionary<GDTCheckToy, IGDTBucket>()
                {
                    { check, check.GetFirstGDTBucketHolder() }
                };
                Viewbox fcf = CheckToyToFCFViewboxConverter.GetFeatureControlFrameViewbox(
                    new GDTViewModel(_reportGenerator.Facade, bucketHolder), "ReportingForegroundBrush");
                fcf.Height = 19;

                var marginLeft = -3;
                if (criteria is PatternCriteriaGDT pattern)
                {
                    fcf.Margin = new Thickness(marginLeft, 0, 10, 0); // Add spacing between columns

                    var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };

                    stackPanel.Children.Add(fcf);

                    // Pattern criteria show the owning feature's name in parentheses after the
                    // frame. If the owner is not a Toy, the label is "()".
                    var associatedFeature = pattern.Check.GetOwningFeature() as GARSALIA.Data.Framework.Toy;
                    var associatedFeatureLabel = $"({associatedFeature?.Name})";
                    var tb = GenerateTextBlock(associatedFeatureLabel, isFirstColumn);
                    tb.FontStyle = FontStyles.Italic;
                    tb.FontWeight = FontWeights.Light;
                    stackPanel.Children.Add(tb);

                    cell.Child = stackPanel;
                }
                else if (criteria is InternalPatternFeatureCriteriaGDT internalFeature)
                {
                    // Internal pattern features are indented 20 instead of shifted left by 3, with
                    // the feature's own Id name in parentheses.
                    fcf.Margin = new Thickness(20, 0, 10, 0); // Add spacing between columns

                    var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };

                    stackPanel.Children.Add(fcf);

                    var toyName = internalFeature.Id.Name;

                    var tb = GenerateTextBlock($"({toyName})", isFirstColumn);
                    tb.FontStyle = FontStyles.Italic;
                    tb.FontWeight = FontWeights.Light;
                    stackPanel.Children.Add(tb);

                    cell.Child = stackPanel;
                }
                else
                {
                    fcf.Margin = new Thickness(marginLeft, 0, 0, 0); // Add spacing between columns
                    cell.Child = fcf;
                }                
            }
            else
            {
                // Any non-GDT value is shown through its ToString text.
                var txtBlock = GenerateTextBlock(value, isFirstColumn);
                cell.Child = txtBlock;
            }

            ((FrameworkElement)cell.Child).HorizontalAlignment = isFirstColumn ? HorizontalAlignment.Left : HorizontalAlignment.Right;
        });
    }

    /// <summary>
    /// Calls ToString on value, so value must not be null; AddRow substitutes "" for null.
    /// First-column text is bold to act as a row label.
    /// </summary>
    private static TextBlock GenerateTextBlock(object value, bool isFirstColumn)
    {
        var txtBlock = new TextBlock
        {
            Text = value.ToString(),
            FontSize = 9.0,
            FontFamily = RobotoMonoFont,
            FontWeight = isFirstColumn ? FontWeights.Bold : FontWeights.Normal,
            Foreground = new SolidColorBrush(ReportGenerator.DataCellForeground),
            LineHeight = double.NaN,
            TextWrapping = TextWrapping.NoWrap,
            TextTrimming = TextTrimming.None,
            Tag = "Data"
        };
        return txtBlock;
    }

    public override void SetCellBkgndColor(Color colorToSet, int col, int row = -1)
    {
        Dispatcher.Invoke(() =>
        {
            // A row of -1 means the last row. A position with no Border leaves the table
            // unchanged.
            if (row == -1) row = _currentTable.RowDefinitions.Count - 1;
            Border cellBorder = GetCellContents(col, row);
            if (cellBorder != null)
                cellBorder.Background = new SolidColorBrush(colorToSet);
        });
    }

    public override void SetCellBorders(Thickness thickness, int col, int row = -1)
    {
        Dispatcher.Invoke(() =>
        {
            if (row == -1) row = _currentTable.RowDefinitions.Count - 1;
            Border cellBorder = GetCellContents(col, row);
            if (cellBorder != null)
                cellBorder.BorderThickness = thickness;
        });
    }

    /// <summary>
    /// The result is captured inside the dispatched action and returned afterwards. A missing cell
    /// gives a zero thickness.
    /// </summary>
    public override Thickness GetCellBorders(int col, int row = -1)
    {
        Thickness thickness = default;
        Dispatcher.Invoke(() =>
        {
            if (row == -1) row = _currentTable.RowDefinitions.Count - 1;
            Border cellBorder = GetCellContents(col, row);
            thickness = cellBorder?.BorderThickness ?? new Thickness(0);
        });
        return thickness;
    }

    /// <summary>
    /// Only cells whose child is a TextBlock are changed. GDT cells hold a Viewbox or StackPanel,
    /// so they are skipped without error.
    /// </summary>
    public override void SetCellFont(FontFamily font, double fontPointSize, bool bold, bool italic, int col,
        int row = -1)
    {
        Dispatcher.Invoke(() =>
        {
            var block = GetCellContents(col, row)?.Child as TextBlock;
            if (block != null)
            {
                block.FontFamily = font;
                block.FontSize = fontPointSize;
                block.FontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
                block.FontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
            }
        });
    }

    public override void SetCellTextColor(Color color, int col, int row = -1)
    {
        Dispatcher.Invoke(() =>
        {
            var block = GetCellContents(col, row)?.Child as TextBlock;
            if (block != null)
                block.Foreground = new SolidColorBrush(color);
        });
    }

    public override void SetCellAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign, int col, int row = -1)
    {
        Dispatcher.Invoke(() =>
        {
            var block = GetCellContents(col, row)?.Child as TextBlock;
            if (block != null)
            {
                block.HorizontalAlignment = hAlign;
                block.VerticalAlignment = vAlign;
            }
        });
    }

    /// <summary>
    /// Returns the first Border whose Grid row and column match, or null. The default -1 resolves
    /// to the last row, for example row 3 when the grid has 4 row definitions.
    /// </summary>
    private Border GetCellContents(int col, int row = -1)
    {
        if (row == -1) row = _currentTable.RowDefinitions.Count - 1;
        return _currentTable.FindVisualChildren<Border>()
            .FirstOrDefault(b => Grid.GetRow(b) == row && Grid.GetColumn(b) == col);
    }
}
