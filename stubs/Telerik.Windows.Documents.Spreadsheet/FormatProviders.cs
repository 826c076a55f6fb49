// Stand-in for Telerik's spreadsheet format providers (Telerik.Windows.Documents.Spreadsheet.FormatProviders, .OpenXml.Xlsx,
// .TextBased.Csv, .TextBased.Txt, .Pdf): XLSX through ClosedXML; CSV and tab-separated text written here; PDF refused.
using System.Globalization;
using System.IO;
using System.Text;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders
{
    public interface IWorkbookFormatProvider
    {
        Workbook Import(Stream input, TimeSpan? timeout);
        void Export(Workbook workbook, Stream output, TimeSpan? timeout);
    }

    /// <summary>Writes each sheet's used range as delimited lines (one sheet: the active one).</summary>
    public abstract class TextBasedWorkbookFormatProvider : IWorkbookFormatProvider
    {
        protected abstract char Delimiter { get; }

        public Workbook Import(Stream input, TimeSpan? timeout)
        {
            var workbook = new Workbook();
            var sheet = workbook.Worksheets.Add();
            using var reader = new StreamReader(input);
            int row = 0;
            for (string line; (line = reader.ReadLine()) != null; row++)
            {
                var fields = Split(line);
                for (int c = 0; c < fields.Count; c++)
                    if (fields[c].Length > 0) sheet.Cells[row, c].SetValue(fields[c]);
            }
            workbook.History.Clear();
            return workbook;
        }

        public void Export(Workbook workbook, Stream output, TimeSpan? timeout)
        {
            var sheet = workbook.ActiveWorksheet ?? workbook.Worksheets.FirstOrDefault();
            using var writer = new StreamWriter(output, new UTF8Encoding(false), 1024, true);
            if (sheet == null) return;
            var used = sheet.UsedCellRange;
            for (int r = used.FromIndex.RowIndex; r <= used.ToIndex.RowIndex; r++)
            {
                // Formula cells give their raw text here, such as "=A1+1", because the cell model
                // never calculates formulas. Telerik's text providers write the calculated result
                // instead.
                var cells = Enumerable.Range(used.FromIndex.ColumnIndex, used.ColumnCount)
                    .Select(c => Quote(sheet.Cells[r, c].GetValue().Value.GetResultValueAsString(sheet.Cells[r, c].GetFormat().Value)));
                writer.WriteLine(string.Join(Delimiter, cells));
            }
        }

        private string Quote(string text) => text.IndexOfAny(new[] { Delimiter, '"', '\n', '\r' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";

        private List<string> Split(string line)
        {
            var fields = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { current.Append('"'); i++; }
                else if (ch == '"') quoted = !quoted;
                else if (ch == Delimiter && !quoted) { fields.Add(current.ToString()); current.Clear(); }
                else current.Append(ch);
            }
            fields.Add(current.ToString());
            return fields;
        }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
    public class CsvFormatProvider : TextBasedWorkbookFormatProvider
    {
        protected override char Delimiter => ',';
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Txt
{
    public class TxtFormatProvider : TextBasedWorkbookFormatProvider
    {
        protected override char Delimiter => '\t';
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.Pdf
{
    /// <summary>PDF export of a workbook is not available in this stand-in; it says so.</summary>
    public class PdfFormatProvider : IWorkbookFormatProvider
    {
        public Workbook Import(Stream input, TimeSpan? timeout) => throw new NotSupportedException("Reading PDF into a workbook is not supported.");

        /// <summary>
        /// Export always throws in this stub, whereas Telerik's PDF provider renders the workbook
        /// as a PDF document.
        /// </summary>
        public void Export(Workbook workbook, Stream output, TimeSpan? timeout) =>
            throw new NotSupportedException("Exporting a workbook to PDF is not available in this stand-in of the spreadsheet library.");
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    /// <summary>XLSX through ClosedXML: sheet names, cell values (numbers, booleans, text, formulas), number formats, solid fills and images.</summary>
    public class XlsxFormatProvider : IWorkbookFormatProvider
    {
        /// <summary>
        /// Only cell values, number formats, solid fills, merged ranges and pictures are read.
        /// Fonts, borders, alignment, column widths and row heights are dropped, whereas Telerik's
        /// XLSX provider keeps them.
        /// </summary>
        public Workbook Import(Stream input, TimeSpan? timeout)
        {
            var workbook = new Workbook();
            using var xl = new XLWorkbook(input);
            foreach (var ws in xl.Worksheets)
            {
                var sheet = workbook.Worksheets.Add(ws.Name);
                foreach (var cell in ws.CellsUsed())
                {
                    var target = sheet.Cells[cell.Address.RowNumber - 1, cell.Address.ColumnNumber - 1];
                    if (cell.HasFormula) target.SetValue("=" + cell.FormulaA1);
                    else if (cell.DataType == XLDataType.Number) target.SetValue(cell.GetDouble());
                    else if (cell.DataType == XLDataType.Boolean) target.SetValue(cell.GetBoolean());
                    else if (cell.DataType == XLDataType.DateTime) target.SetValue(cell.GetDateTime());
                    else if (!cell.IsEmpty()) target.SetValueAsText(cell.GetString());
                    if (!string.IsNullOrEmpty(cell.Style.NumberFormat.Format)) target.SetFormat(new CellValueFormat(cell.Style.NumberFormat.Format));
                    if (cell.Style.Fill.PatternType == XLFillPatternValues.Solid && cell.Style.Fill.BackgroundColor.ColorType == XLColorType.Color)
                    {
                        var c = cell.Style.Fill.BackgroundColor.Color;
                        target.SetFill(PatternFill.CreateSolidFill(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B)));
                    }
                }
                foreach (var merged in ws.MergedRanges)
                    sheet.MergedRanges.Add(new CellRange(merged.FirstCell().Address.RowNumber - 1, merged.FirstCell().Address.ColumnNumber - 1,
                        merged.LastCell().Address.RowNumber - 1, merged.LastCell().Address.ColumnNumber - 1));
                foreach (var picture in ws.Pictures)
                {
                    picture.ImageStream.Position = 0;
                    var anchor = picture.TopLeftCell.Address;
                    sheet.Images.Add(new Telerik.Windows.Documents.Spreadsheet.Model.Shapes.FloatingImage(sheet, new CellIndex(anchor.RowNumber - 1, anchor.ColumnNumber - 1), 0, 0)
                        { Name = picture.Name, ImageSource = new Telerik.Windows.Documents.Media.ImageSource(picture.ImageStream, "." + picture.Format.ToString().ToLowerInvariant()) });
                }
            }
            workbook.ActiveWorksheet = workbook.Worksheets.FirstOrDefault();
            workbook.History.Clear();
            return workbook;
        }

        public void Export(Workbook workbook, Stream output, TimeSpan? timeout)
        {
            using var xl = new XLWorkbook();
            foreach (var sheet in workbook.Worksheets)
            {
                var ws = xl.Worksheets.Add(sheet.Name);
                var used = sheet.UsedCellRange;
                foreach (var index in used.Cells())
                {
                    var source = sheet.Cells[index];
                    var value = source.GetValue().Value;
                    var cell = ws.Cell(index.RowIndex + 1, index.ColumnIndex + 1);
                    switch (value.ValueType)
                    {
                        case CellValueType.Number: cell.Value = double.Parse(value.RawValue, CultureInfo.InvariantCulture); break;
                        case CellValueType.Boolean: cell.Value = value.RawValue == "TRUE"; break;
                        case CellValueType.Formula: cell.FormulaA1 = value.RawValue.TrimStart('='); break;
                        case CellValueType.Text: cell.SetValue(value.RawValue); break;
                    }
                    var format = source.GetFormat().Value;
                    if (format != null && format.FormatString != "General") cell.Style.NumberFormat.Format = format.FormatString;
                    if (source.GetFill().Value is PatternFill fill && fill.PatternType == PatternType.Solid)
                        cell.Style.Fill.BackgroundColor = XLColor.FromArgb(fill.PatternColor.A, fill.PatternColor.R, fill.PatternColor.G, fill.PatternColor.B);
                }
                foreach (var merged in sheet.MergedRanges)
                    ws.Range(merged.FromIndex.RowIndex + 1, merged.FromIndex.ColumnIndex + 1, merged.ToIndex.RowIndex + 1, merged.ToIndex.ColumnIndex + 1).Merge();
                // Image Width and Height are not written, so each picture keeps its own pixel
                // size. Offsets are cut to whole numbers.
                foreach (var image in sheet.Images.Where(i => i.ImageSource != null))
                    ws.AddPicture(new MemoryStream(image.ImageSource.Data)).MoveTo(ws.Cell(image.CellIndex.RowIndex + 1, image.CellIndex.ColumnIndex + 1), (int)image.OffsetX, (int)image.OffsetY);
            }
            if (xl.Worksheets.Count == 0) xl.Worksheets.Add("Sheet1");
            xl.SaveAs(output);
        }
    }
}
