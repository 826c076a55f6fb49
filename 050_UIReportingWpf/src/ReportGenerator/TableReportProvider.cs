namespace UI.Reporting.Wpf.ReportGenerator;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using GARSALIA.Core;
using UI.Injection;
using UI.Localization;
using UI.Reporting;
using UI.Settings;

/// <summary>
/// Abstract class for creating a table report.
/// </summary>
public abstract class TableReportProvider
{
    /// <summary>
    /// Font family to use for report titles and headers.
    /// </summary>
    /// <remarks>Open Sans is standard UI font.</remarks>
    public static readonly FontFamily TitleFont = Globals.InUnitTest
        ? new FontFamily("Comic Sans MS")
        : new FontFamily(new Uri("pack://application:,,,/UI.WpfCore;component/"), "./Fonts/#Open Sans");

    /// <summary>
    /// Font family to use for report headers.
    /// </summary>
    /// <remarks>Open Sans is standard UI font.</remarks>
    protected static readonly FontFamily HeaderFont = Globals.InUnitTest
        ? new FontFamily("Comic Sans MS")
        : new FontFamily(new Uri("pack://application:,,,/UI.WpfCore;component/"), "./Fonts/#Open Sans");

    /// <summary>
    /// Font family to use for report body text.
    /// </summary>
    /// <remarks>Roboto Mono is a nice mono spaced font.</remarks>
    public static readonly FontFamily RobotoMonoFont = Globals.InUnitTest
        ? new FontFamily("Comic Sans MS")
        : new FontFamily(new Uri("pack://application:,,,/UI.WpfCore;component/"), "./Fonts/#Roboto Mono");

    /// <summary>
    /// Font family to use for GD&amp;T symbols.
    /// </summary>
    protected static readonly FontFamily GdtFont = Globals.InUnitTest
        ? new FontFamily("Comic Sans MS")
        : new FontFamily(new Uri("pack://application:,,,/UI.WpfCore;component/"), "./Fonts/#Y14.5M-2009");

    /// <summary>
    /// Last table format
    /// </summary>
    protected TableFormat _lastTableFormat;

    /// <summary>
    /// Default font size for body of report.
    /// </summary>
    public const double BodyFontSize = 9d;

    /// <summary>
    /// Default font size for title of report.
    /// </summary>
    public const double TitleFontSize = 10d;

    /// <summary>
    /// Default font size for GD&amp;T symbols.
    /// </summary>
    protected const double GdtFontSize = 14;

    /// <summary>
    /// Empty string to add to table.
    /// </summary>
    public const string EmptyCell = "";

    /// <summary>
    /// Invalid cell filler.
    /// </summary>
    public const string InvalidCell = "---";

    /// <summary>
    /// Inner border thickness for report grid.  Used when calculating column and row widths.
    /// </summary>
    protected const int InnerBorderThickness = 1;

    /// <summary>
    /// Outer border thickness for report grid.  Used when calculating column and row widths.
    /// </summary>
    public const int OuterBorderThickness = 2;

    /// <summary>
    /// Allow the consolidation of report tables that are adjacent to each other.
    /// </summary>
    /// <remarks>
    /// Currently used for SPC report to merge all dimensions into one table.
    /// </remarks>
    public bool AllowConsolidation = false;

    /// <summary>
    /// Creates a new table with a title and column format using the <see cref="ColumnFormats"/> enum.
    /// </summary>
    /// <param name="title"> Title of table.</param>
    /// <param name="colFormats">Column format of table.</param>
    /// <param name="iconPath">(optional)URI of icon image.</param>
    /// <param name="datumLabel">(optional)Label for datum floodbar.</param>
    /// <param name="headerText">(optional) Expanded header text.</param>
    public abstract void SetupNewTable(string title, ColumnFormats colFormats, string iconPath = null, string datumLabel = null, string headerText = null);

    /// <summary>
    /// Number of columns in table.
    /// </summary>
    public abstract int NumberOfColumns { get; }

    /// <summary>
    /// Number of rows in table.
    /// </summary>
    public abstract int NumberOfRows { get; }

    /// <summary>
    /// Finalizes the borders and margins for a table.
    /// </summary>
    /// <param name="comments">Comments to be displayed after the table</param>
    /// <remarks>This must be done after table has been populated.</remarks>
    public abstract void FinalizeTableBorderAndMargin(string comments = null);

    /// <summary>
    /// Add a row after the last row in the table.
    /// </summary>
    /// <param name="args">Object data to add to row.  Note that the <see cref="EmptyCell"/> gets added if no args.</param>
    /// <remarks>All objects become Runs and do not contain User Interface Lines.</remarks>
    public abstract void AddRow(params object[] args);

    /// <summary>
    /// Add a row after the last row in the table with a specialized table column span and a UIElement to display in it.
    /// </summary>
    public abstract void AddCustomViewRow(FrameworkElement customView);

    /// <summary>
    /// Sets a specific cell's text data value.
    /// </summary>
    /// <param name="column">Index of column.</param>
    /// <param name="value">Object of text data to set in cell.</param>
    /// <param name="columnSpan">Number of columns to span for this cell.</param>
    /// <remarks>Row index is the last row.</remarks>
    public abstract void SetCell(int column, object value, int columnSpan = 1);

    /// <summary>
    /// Sets the background color for a cell.
    /// </summary>
    /// <param name="colorToSet">Color to set.</param>
    /// <param name="col">Column index of cell.</param>
    /// <param name="row">Row index of cell.  If left blank, last row is used.</param>
    public abstract void SetCellBkgndColor(Color colorToSet, int col, int row = -1);

    /// <summary>
    /// Sets the border thickness for a cell.
    /// </summary>
    /// <param name="thickness">New thickness of borders.</param>
    /// <param name="col">Column index of cell.</param>
    /// <param name="row">Row index of cell.  If left blank, last row is used.</param>
    public abstract void SetCellBorders(Thickness thickness, int col, int row = -1);

    /// <summary>
    /// Gets the cell border thickness for a cell.
    /// </summary>
    /// <param name="col">Column index of cell.</param>
    /// <param name="row">Row index of cell.  If left blank, last row is used.</param>
    public abstract Thickness GetCellBorders(int col, int row = -1);

    /// <summary>
    /// Sets the font for a cell.
    /// </summary>
    /// <param name="font">New font family.</param>
    /// <param name="fontPointSize">New point size.</param>
    /// <param name="bold">Bold font.</param>
    /// <param name="italic">Italicize font.</param>
    /// <param name="col">Column index of cell.</param>
    /// <param name="row">Row index of cell.  If left blank, last row is used.</param>
    public abstract void SetCellFont(FontFamily font, double fontPointSize, bool bold, bool italic, int col, int row = -1);

    /// <summary>
    /// Sets the font of every cell of the last row.
    /// </summary>
    public void SetCellFont(FontFamily font, double fontPointSize, bool bold, bool italic)
    {
        for (int col = 0; col < NumberOfColumns; col++)
            SetCellFont(font, fontPointSize, bold, italic, col);
    }

    /// <summary>
    /// Sets the font color for a cell.
    /// </summary>
    /// <param name="color">New font color.</param>
    /// <param name="col">Column index of cell.</param>
    /// <param name="row">Row index of cell.  If left blank, last row is used.</param>
    public abstract void SetCellTextColor(Color color, int col, int row = -1);

    /// <summary>
    /// Sets the cell alignment.
    /// </summary>
    /// <param name="hAlign">Horizontal alignment.</param>
    /// <param name="vAlign">Vertical alignment.</param>
    /// <param name="col">Column index of cell.</param>
    /// <param name="row">Row index of cell.  If left blank, last row is used.</param>
    public abstract void SetCellAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign, int col, int row = -1);

    /// <summary>
    /// Aligns every cell of the last row.
    /// </summary>
    public void SetCellAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign)
    {
        for (int col = 0; col < NumberOfColumns; col++)
            SetCellAlignment(hAlign, vAlign, col);
    }

    /// <summary>
    /// Right-aligns the value cells (all but the first column) of the last row.
    /// </summary>
    public void SetCellAlignment()
    {
        for (int col = 1; col < NumberOfColumns; col++)
            SetCellAlignment(HorizontalAlignment.Right, VerticalAlignment.Center, col);
    }

    /// <summary>
    /// Uses the last cached table format to setup the new table.
    /// </summary>
    /// <param name="format">Table Format.</param>
    protected void SetupNewTable(TableFormat format)
    {
        // Only title, column format and icon are passed on, so the cached datum label is dropped
        // and the header text falls back to its default.
        SetupNewTable(format.Title, format.ColumnFormat, format.IconResource);
    }

    /// <summary>
    /// Returns the columns from the <see cref="ColumnFormats"/> type.
    /// </summary>
    /// <param name="columnFormat"> Enum type denoting the format of the table columns.</param>
    protected List<string> GetColumnsFromFormat(ColumnFormats columnFormat)
    {
        // The list order is the left-to-right column order of the table, so reordering the Add
        // calls reorders the printed headings.
        List<string> columns = new List<string>();
        // A format with no case here, such as Name, falls through and returns an empty list, so a
        // table set up with it gets no heading columns.
        switch (columnFormat)
        {
            case ColumnFormats.StatisticValueLowTolHighTolAmtOut:
                columns.Add(PropertyStrings.Statistic);
                columns.Add(PropertyStrings.Value);
                columns.Add(PropertyStrings.Low_Tol);
                columns.Add(PropertyStrings.High_Tol);
                columns.Add(PropertyStrings.Amt_Out);
                break;
            case ColumnFormats.StatisticValueTolAmtOut:
                columns.Add(PropertyStrings.Statistic);
                columns.Add(PropertyStrings.Value);
                columns.Add(Strings.Tol);
                columns.Add(PropertyStrings.Amt_Out);
                break;
            case ColumnFormats.FeaturedXdYdZdMagWeight:
                columns.Add(Strings.Feature);
                // Delta and axis headings like dX, LSL, CP and Median are literal text and are
                // never localized, unlike the resource-backed headings.
                columns.Add("dX");
                columns.Add("dY");
                columns.Add("dZ");
                columns.Add("dMag");
                // The weight heading is built by concatenation, for example "Weight [Overall (X,
                // Y, Z)]" when the resources hold those words.
                columns.Add(PropertyStrings.Weight + " [" + PropertyStrings.Overall + " (X, Y, Z)]");
                break;
            case ColumnFormats.NameNominalActual:
                columns.Add(Strings.Name);
                columns.Add(Strings.Nominal);
                columns.Add(Strings.Actual);
                break;
            case ColumnFormats.NamedXdYdZdMag:
                columns.Add(Strings.Name);
                columns.Add("dX");
                columns.Add("dY");
                columns.Add("dZ");
                columns.Add("dMag");
                break;
            case ColumnFormats.NameError:
                columns.Add(Strings.Name);
                columns.Add(PropertyStrings.Error);
                break;
            case ColumnFormats.EmptyNomActDeltaTolAmtOut:
                columns.Add(Strings.Criteria);
                columns.Add(Strings.Nominal);
                columns.Add(Strings.Actual);
                columns.Add(Strings.Deviation);
                columns.Add(Strings.Tolerance);
                columns.Add(PropertyStrings.Amt_Out);
                break;
            case ColumnFormats.EmptyCharacteristicIdNomActDeltaTolAmtOut:
                columns.Add(Strings.Criteria);
                columns.Add(XamlStrings.Characteristic_ID);
                columns.Add(Strings.Nominal);
                columns.Add(Strings.Actual);
                columns.Add(Strings.Deviation);
                columns.Add(Strings.Tolerance);
                columns.Add(PropertyStrings.Amt_Out);
                break;
            // The composite SPC layout has ten columns; with AllowConsolidation set, adjacent
            // tables of this kind can be merged into one.
            case ColumnFormats.SPCComposite:
                columns.Add(Strings.Criteria);
                columns.Add("LSL");
                columns.Add("USL");
                columns.Add(Strings.Max);
                columns.Add(Strings.Min);
                columns.Add(Strings.Average);
                columns.Add("Median");
                columns.Add("Std Dev");
                columns.Add("CP");
                columns.Add("CPK");
                break;
            case ColumnFormats.EmptyCount:
                // An empty first heading leaves the label column untitled while its cells still
                // hold row captions.
                columns.Add(string.Empty);
                columns.Add(PropertyStrings.Count);
                break;
            case ColumnFormats.DimensionLength:
                columns.Add(PropertyStrings.Dimension);
                columns.Add(Strings.Length);
                break;
            case ColumnFormats.DimensionAngle:
                columns.Add(PropertyStrings.Dimension);
                columns.Add(PropertyStrings.Angle);
                break;
            case ColumnFormats.EmptyXYZ:
                columns.Add(string.Empty);
                columns.Add("X");
                columns.Add("Y");
                columns.Add("Z");
                break;
            case ColumnFormats.NoData:
                // A single empty heading gives a one-column table with a blank header.
                columns.Add(string.Empty);
                break;
            case ColumnFormats.Unknown:
                // The Unknown format yields a single column headed by the unknown-type text.
                columns.Add(PropertyStrings.Unknown_Type);
                break;
            case ColumnFormats.EmptyMeasuredResult:
                columns.Add(string.Empty);
                columns.Add(PropertyStrings.Measured_Value);
                columns.Add(PropertyStrings.Result);
                break;
            case ColumnFormats.NominalLengthActualLengthScaleFactor:
                columns.Add(string.Empty);
                columns.Add(PropertyStrings.Nominal_Length);
                columns.Add(PropertyStrings.Actual_Length);
                columns.Add(PropertyStrings.Scale_Factor);
                break;
            // This format has eleven columns, the widest here: name, two XYZ points, then the
            // three deltas and their magnitude.
            case ColumnFormats.NameXYZXYZdXdYdZdMag:
                columns.Add(Strings.Name);
                columns.Add("X1");
                columns.Add("Y1");
                columns.Add("Z1");
                columns.Add("X2");
                columns.Add("Y2");
                columns.Add("Z2");
                columns.Add("dX");
                columns.Add("dY");
                columns.Add("dZ");
                columns.Add("dMag");
                break;
            case ColumnFormats.RelationshipAlignmentDetails:
                columns.Add(PropertyStrings.Comparison);
                columns.Add(PropertyStrings.Weight);
                columns.Add(Strings.Max);
                columns.Add(PropertyStrings.RMS);
                columns.Add(PropertyStrings.Avg);
                columns.Add(Strings.Residuals);
                break;
            case ColumnFormats.SectionNamePointsAbsError:
                columns.Add(PropertyStrings.Section_Name);
                columns.Add(Strings.Points);
                columns.Add(Strings.Min);
                columns.Add(Strings.Max);
                columns.Add(PropertyStrings.RMS);
                columns.Add(PropertyStrings.Abs_Error);
                break;
            case ColumnFormats.SectionNamePointsCount:
                columns.Add(PropertyStrings.Section_Name);
                columns.Add(Strings.Points);
                break;
            case ColumnFormats.None:
                // Two empty headings give a two-column table whose header row shows no text.
                columns.Add(string.Empty);
                columns.Add(string.Empty);
                break;
        }

        // A new list is built on every call, so callers may change it without touching later
        // results.
        return columns;
    }

    /// <summary>
    /// Type of table columns to compile report with.
    /// </summary>
    public enum ColumnFormats
    {
        /// <summary>
        /// The order of members sets their integer values, so adding members anywhere but the end
        /// shifts the values of those after it.
        /// </summary>
        StatisticValueLowTolHighTolAmtOut,

        StatisticValueTolAmtOut,

        FeaturedXdYdZdMagWeight,

        NamedXdYdZdMag,

        NameNominalActual,

        NameError,

        EmptyNomActDeltaTolAmtOut,

        EmptyCharacteristicIdNomActDeltaTolAmtOut,

        SPCComposite,

        EmptyCount,

        DimensionLength,

        DimensionAngle,

        EmptyXYZ,

        NoData,

        Unknown,

        EmptyMeasuredResult,

        NominalLengthActualLengthScaleFactor,

        NameXYZXYZdXdYdZdMag,

        RelationshipAlignmentDetails,

        SectionNamePointsAbsError,

        SectionNamePointsCount,

        /// <summary>
        /// Name has no case in GetColumnsFromFormat and so maps to no columns.
        /// </summary>
        Name,

        None,

        EmptySPCChart = SPCComposite,
        // The names the criteria, pattern, comparison, construction and cross-section reports set their tables up
        // with: the same layouts as the formats above.
        CriteriaTolDimError = EmptyNomActDeltaTolAmtOut,
        CriteriaRefIdTolDimError = EmptyCharacteristicIdNomActDeltaTolAmtOut,
        Criteria = EmptyNomActDeltaTolAmtOut,
        CriteriaWithCharacteristicIds = EmptyCharacteristicIdNomActDeltaTolAmtOut,
        NoCharIdsWithJsonDiffs = EmptyNomActDeltaTolAmtOut,
        AllColsWithJsonDiffs = EmptyCharacteristicIdNomActDeltaTolAmtOut,
        NameNominalActualXDevnSpecConf = EmptyNomActDeltaTolAmtOut,
        IdNameNominalActualXDevnSpecConf = EmptyCharacteristicIdNomActDeltaTolAmtOut,
        CrossSectionGroupInclCnt = SectionNamePointsCount,
        CrossSectionGroupNomInclCnt = SectionNamePointsAbsError,
    }

    /// <summary>
    /// TableFormat class for format caching.
    /// </summary>
    protected class TableFormat
    {
        /// <summary>
        /// Table Format for caching.
        /// </summary>
        public TableFormat(string title, ColumnFormats colFormat, string iconResource, string datumLabel)
        {
            // All four values are set once here and exposed only through getters, so a cached
            // format cannot be changed after it is created.
            this.Title = title;
            this.ColumnFormat = colFormat;
            this.IconResource = iconResource;
            this.DatumLabel = datumLabel;
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; }

        /// <summary>
        /// ColumnFormat
        /// </summary>
        public ColumnFormats ColumnFormat { get; }

        /// <summary>
        /// Icon Resource
        /// </summary>
        public string IconResource { get; }

        /// <summary>
        /// Datum uri to icon resource.
        /// </summary>
        public string DatumLabel { get; }
    }
}
