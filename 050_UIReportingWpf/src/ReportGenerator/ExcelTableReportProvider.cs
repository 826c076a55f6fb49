/*
 * Writes report tables into the worksheet of an ExcelReportGenerator and shares that generator's
 * CurrentRow as a cursor that points at the last row written. SetupNewTable must run first: it
 * writes a merged title row and a column-header row and resets the row count. AddRow,
 * AddCustomViewRow and SetCell then fill data rows below it. FinalizeTableBorderAndMargin closes
 * the table by outlining exactly the rows counted since setup and moving the cursor past a blank
 * spacer. The per-cell styling setters take zero-based columns and default to the current row, and
 * private helpers translate WPF colors, border thicknesses and alignments into their ClosedXML
 * equivalents.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ClosedXML.Excel;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables.Components;
using UI.Localization;
using static UI.Reporting.Wpf.ReportGenerator.ReportGenerator;

namespace UI.Reporting.Wpf.ReportGenerator
{

    public class ExcelTableReportProvider : TableReportProvider
    {
        /// <summary>
        /// Owns the worksheet and the CurrentRow cursor; every write here goes through it, so table
        /// rows land wherever that cursor currently sits.
        /// </summary>
        private ExcelReportGenerator _reportGenerator;

        /// <summary>
        /// Width of the current table, taken from the column format in SetupNewTable; AddRow and
        /// the outline range both use it.
        /// </summary>
        private int _numCols;
        /// <summary>
        /// Rows written since the last SetupNewTable, title and header rows included;
        /// FinalizeTableBorderAndMargin needs it to be exact to find the top of the table.
        /// </summary>
        private int _numRows;

        public override int NumberOfColumns => _numCols;
        public override int NumberOfRows => _numRows;

        public ExcelTableReportProvider(ExcelReportGenerator generator)
        {
            _reportGenerator = generator;
        }

        /// <summary>
        /// Uses two rows: the title row at CurrentRow, merged across all columns, then the header
        /// row one below it. CurrentRow is left on the header row, so the first AddRow moves onto a
        /// fresh row, and _numRows ends at 2.
        /// </summary>
        public override void SetupNewTable(string title, ColumnFormats columnFormat, string iconResource = null, string datumLabel = null, string headerText = null)
        {
            List<string> columnNames = GetColumnsFromFormat(columnFormat);
            _numCols = columnNames.Count;
            _numRows = 0;

            IXLRange headerRange = _reportGenerator.CurrentWorksheet.Range(_reportGenerator.CurrentRow, 1, _reportGenerator.CurrentRow, _numCols).Merge();
            headerRange.Style.Fill.SetBackgroundColor((GetXLColor(HeaderColor)));
            headerRange.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
            headerRange.Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
            headerRange.Style.Font.FontSize = 10;
            headerRange.Style.Font.Bold = true;
            headerRange.Style.Font.FontColor = XLColor.White;
            headerRange.Style.Font.FontName = TitleFont.FamilyNames.First().Value;

            // The title and the optional datum label go in as separate rich-text runs, so that
            // only the datum label switches to the GDT font.
            _reportGenerator.CurrentWorksheet.Cell(_reportGenerator.CurrentRow, 1).RichText
                .AddText(title);
            if (!string.IsNullOrWhiteSpace(datumLabel))
            {
                _reportGenerator.CurrentWorksheet.Cell(_reportGenerator.CurrentRow, 1).RichText
                    .AddText($" {UI.BusinessLogic.Helpers.GDTStringFormatHelper.FormatGDTDatumLabel(datumLabel)}")
                    .SetFontName(GdtFont.FamilyNames.First().Value);
            }
            _reportGenerator.CurrentRow++;
            _numRows++;

            // This range isn't merged: each column name sits in its own cell, left-aligned in the
            // first column and right-aligned elsewhere, matching the data cells SetCell writes.
            IXLRange orderHeaders = _reportGenerator.CurrentWorksheet.Range(_reportGenerator.CurrentRow, 1, _reportGenerator.CurrentRow, _numCols);
            orderHeaders.Style.Fill.SetBackgroundColor(GetXLColor(HeaderColor));
            orderHeaders.Style.Font.FontSize = 9;
            orderHeaders.Style.Font.Bold = true;
            orderHeaders.Style.Font.FontName = TitleFont.FamilyNames.First().Value;
            orderHeaders.Style.Font.FontColor = XLColor.White;
            orderHeaders.Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);

            for (int i = 0; i <= columnNames.Count - 1; i++)
            {
                bool firstColumn = i == 0;

                IXLCell cell = _reportGenerator.CurrentWorksheet.Cell(_reportGenerator.CurrentRow, i + 1);
                cell.Style.Alignment.SetHorizontal(firstColumn ? XLAlignmentHorizontalValues.Left : XLAlignmentHorizontalValues.Right);
                // When headerText is given, it replaces only the first column's name; the
                // remaining names still come from the format.
                cell.SetValue((i == 0 && null != headerText) ? headerText : columnNames[i]);
            }
            _numRows++;
        }
        /// <summary>
        /// Worked example: a title at row 5 leaves CurrentRow at 6 and _numRows at 2; three AddRow
        /// calls bring them to 9 and 5, so the outline spans rows 9 - 5 + 1 = 5 through 9. Comments
        /// then go in row 10, and the spacer makes the next table start at row 12, or at row 11
        /// when there are no comments.
        /// </summary>
        public override void FinalizeTableBorderAndMargin(string comments = null)
        {
            IXLRange tableRange = _reportGenerator.CurrentWorksheet.Range(_reportGenerator.CurrentRow - NumberOfRows + 1, 1, _reportGenerator.CurrentRow, NumberOfColumns);
            tableRange.Style.Border.SetOutsideBorder(XLBorderStyleValues.Thick);
            tableRange.Style.Border.SetOutsideBorderColor(XLColor.Black);

            _reportGenerator.CurrentRow++;
            if (!string.IsNullOrWhiteSpace(comments))
            {
                _reportGenerator.CurrentWorksheet.Cell(_reportGenerator.CurrentRow, 1).Value = comments;
                _reportGenerator.CurrentRow++;
            }

            _reportGenerator.CurrentRow++; // one empty row before the next table
        }

        /// <summary>
        /// Moves the cursor first, then writes one cell per table column; missing or null arguments
        /// become empty strings, and arguments beyond NumberOfColumns are ignored.
        /// </summary>
        public override void AddRow(params object[] args)
        {
            _reportGenerator.CurrentRow++;
            _numRows++;
            for (int i = 0; i < NumberOfColumns; i++)
            {
                SetCell(i, args.Length > i && args[i] != null ? args[i] : "");
            }
        }

        /// <summary>
        /// AddElement may advance CurrentRow by however many rows the element occupies; that
        /// difference is added to _numRows so the later outline still covers the whole element.
        /// </summary>
        public override void AddCustomViewRow(FrameworkElement customView)
        {
            _reportGenerator.CurrentRow++;
            _numRows++;
            int preRows = _reportGenerator.CurrentRow;
            _reportGenerator.AddElement(customView);
            _numRows += _reportGenerator.CurrentRow - preRows;
            // The thin bottom border goes on the row the cursor ends on after AddElement, which is
            // the last row the element occupies.
            for (int i = 1; i <= NumberOfColumns; i++)
            {
                _reportGenerator.CurrentWorksheet.Cell(_reportGenerator.CurrentRow, i).Style.Border.BottomBorder = XLBorderStyleValues.Thin;
            }
        }

        /// <summary>
        /// Takes a zero-based column and writes into the current row, converting to ClosedXML's
        /// one-based column numbering first.
        /// </summary>
        public override void SetCell(int column, object value, int columnSpan = 1)
        {
            column++;

            IXLCell excelCell = _reportGenerator.CurrentWorksheet.Cell(_reportGenerator.CurrentRow, column);
            excelCell.Style.Fill.SetBackgroundColor(GetXLColor(DataCellBackground));

            // GDT criteria are shown in the larger GDT font as the plain text of a feature control
            // frame, built from a view model that holds the check and its first bucket holder.
            if (value is CriteriaGDT criteria)
            {
                GDTCheckToy gdtCheckToy = criteria.Check;

                excelCell.Style.Font.FontName = GdtFont.FamilyNames.First().Value;
                excelCell.Style.Font.FontSize = 14;
                Dictionary<GDTCheckToy, IGDTBucket> propDic = new() { { gdtCheckToy, gdtCheckToy.GetFirstGDTBucketHolder() } };
                GDTViewModel tvm = new GDTViewModel(_reportGenerator.Facade, propDic);

                string frameText = UI.BusinessLogic.Helpers.FeatureControlFrame.CreateFeatureControlFrame(tvm).GetFCFPlainText();

                // Internal pattern criteria get their id name appended after four spaces, in
                // parentheses, for example "<frame>    (name)".
                if (criteria is InternalPatternFeatureCriteriaGDT isCriteria)
                {
                    string text = $"({isCriteria.Id.Name})";
                    frameText = $"{frameText}    {text}";
                }

                excelCell.Value = frameText;
            }
            else
            {
                excelCell.Style.Font.FontSize = 9;
                excelCell.Style.Font.FontName = RobotoMonoFont.FamilyNames.First().Value;
                // Column 1 is bold and, further down, left-aligned, so row labels stand apart from
                // the right-aligned values.
                excelCell.Style.Font.Bold = excelCell.Address.ColumnNumber == 1;
                excelCell.Style.Font.FontColor = GetXLColor(DataCellForeground);

                excelCell.Value = value;

                // Only strings that contain a dot and parse as a number get a format. For example,
                // "12.50" splits into "12" and "50", so numDec is 2 and the format is "0.00",
                // which keeps the trailing zero visible.
                if (value is string stringValue && stringValue.Contains("."))
                {
                    if (double.TryParse(stringValue, out _))
                    {
                        int numDec = stringValue.Split('.')[1].Length;
                        // match the significant digits of the string such that the value can be displayed fully (e.g., if the string is 1.2345, set decimal to 0.0000 for the display format)
                        excelCell.Style.NumberFormat.Format = "0." + new string('0', numDec);
                    }
                }
            }

            excelCell.Style.Alignment.SetHorizontal(excelCell.Address.ColumnNumber == 1 ? XLAlignmentHorizontalValues.Left : XLAlignmentHorizontalValues.Right);
            excelCell.Style.Alignment.SetVertical(XLAlignmentVerticalValues.Center);
            excelCell.Style.Border.BottomBorder = XLBorderStyleValues.Thin;

        }

        /// <summary>
        /// The setters below follow the same rule: col is zero-based, and a row of -1 means the
        /// current row; any other row is used unchanged as a one-based worksheet row.
        /// </summary>
        public override void SetCellBkgndColor(Color colorToSet, int col, int row = -1)
        {
            col++;
            if (row == -1) row = _reportGenerator.CurrentRow;
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Fill.BackgroundColor = GetXLColor(colorToSet);
        }

        public override void SetCellBorders(Thickness thickness, int col, int row = -1)
        {
            col++;
            if (row == -1) row = _reportGenerator.CurrentRow;

            // Each side is mapped separately, so a Thickness of (1,0,2,0) becomes a thin left
            // border, no top border, a thick right border and no bottom border.
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Border.LeftBorder = GetBorderStyleFromThickness(thickness.Left);
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Border.TopBorder = GetBorderStyleFromThickness(thickness.Top);
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Border.RightBorder = GetBorderStyleFromThickness(thickness.Right);
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Border.BottomBorder = GetBorderStyleFromThickness(thickness.Bottom);
        }

        /// <summary>
        /// Reverses the mapping. Because both 2 and 3 map to Thick, a border set with thickness 3
        /// reads back as 2, and any ClosedXML style other than None, Thin or Thick reads back as 0.
        /// </summary>
        public override Thickness GetCellBorders(int col, int row = -1)
        {
            col++;
            if (row == -1) row = _reportGenerator.CurrentRow;
            IXLBorder border = _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Border;

            return new Thickness()
            {
                Left = GetThicknessFromBorderStyle(border.LeftBorder),
                Top = GetThicknessFromBorderStyle(border.TopBorder),
                Right = GetThicknessFromBorderStyle(border.RightBorder),
                Bottom = GetThicknessFromBorderStyle(border.BottomBorder)
            };
        }

        public override void SetCellFont(FontFamily font, double fontPointSize, bool bold, bool italic, int col, int row = -1)
        {
            col++;
            if (row == -1) row = _reportGenerator.CurrentRow;

            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Font.FontName = font.FamilyNames.First().Value;
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Font.Bold = bold;
        }

        public override void SetCellTextColor(Color color, int col, int row = -1)
        {
            col++;
            if (row == -1) row = _reportGenerator.CurrentRow;

            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Font.FontColor = GetXLColor(color);
        }

        public override void SetCellAlignment(HorizontalAlignment hAlign, VerticalAlignment vAlign, int col, int row = -1)
        {
            col++;
            if (row == -1) row = _reportGenerator.CurrentRow;

            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Alignment.SetHorizontal(GetAlignmentFromHorizontal(hAlign));
            _reportGenerator.CurrentWorksheet.Cell(row, col).Style.Alignment.SetVertical(GetAlignmentFromVertical(vAlign));
        }


        // PRIVATES 

        private XLColor GetXLColor(Color wpfColor)
        {
            // Alpha is carried over along with RGB, so translucent WPF colors stay translucent in
            // the sheet.
            return XLColor.FromArgb(wpfColor.A, wpfColor.R, wpfColor.G, wpfColor.B);
        }

        /// <summary>
        /// Matches exact values only: 0 gives None, 1 gives Thin, and 2 or 3 give Thick. Anything
        /// else, including fractional widths such as 1.5 or widths above 3, gives None.
        /// </summary>
        private XLBorderStyleValues GetBorderStyleFromThickness(double thickness)
        {
            // the amount of borders we have in the xlsx is finite, and is shared between different objects, so we find the closest one we have
            switch (thickness)
            {
                case 0:
                    return XLBorderStyleValues.None;
                case 1:
                    return XLBorderStyleValues.Thin;
                case 2:
                case 3:
                    return XLBorderStyleValues.Thick;
                default:
                    return XLBorderStyleValues.None;
            }
        }

        private double GetThicknessFromBorderStyle(XLBorderStyleValues style)
        {
            switch (style)
            {
                case XLBorderStyleValues.None:
                    return 0;
                case XLBorderStyleValues.Thin:
                    return 1;
                case XLBorderStyleValues.Thick:
                    return 2;
                default:
                    return 0;
            }
        }

        private XLAlignmentHorizontalValues GetAlignmentFromHorizontal(HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Center:
                    return XLAlignmentHorizontalValues.Center;
                case HorizontalAlignment.Left:
                    return XLAlignmentHorizontalValues.Left;
                case HorizontalAlignment.Right:
                    return XLAlignmentHorizontalValues.Right;
                // Stretch is shown centered, and any value not listed falls back to left.
                case HorizontalAlignment.Stretch:
                    return XLAlignmentHorizontalValues.Center;
                default:
                    return XLAlignmentHorizontalValues.Left;
            }
        }

        private XLAlignmentVerticalValues GetAlignmentFromVertical(VerticalAlignment alignment)
        {
            switch (alignment)
            {
                case VerticalAlignment.Bottom:
                    return XLAlignmentVerticalValues.Bottom;
                case VerticalAlignment.Center:
                    return XLAlignmentVerticalValues.Center;
                case VerticalAlignment.Top:
                    return XLAlignmentVerticalValues.Top;
                // Stretch and any other value not listed fall back to centered.
                default:
                    return XLAlignmentVerticalValues.Center;
            }
        }
    }
}
