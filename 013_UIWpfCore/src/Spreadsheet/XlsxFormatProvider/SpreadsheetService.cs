/*
 * Implements the spreadsheet service over Telerik workbooks as one shared exported
 * ISpreadsheetService; workbooks travel as object and are cast to Workbook inside each method.
 * Write and Read store a workbook as a length-prefixed XLSX blob inside a larger stream.
 * GenerateWithLatestValues pushes current view-model values and charts into dynamic cells, and the
 * remaining methods create, import and export workbooks. Work that touches the workbook or WPF
 * controls is queued on the application dispatcher from the IoC container; Write and
 * GenerateWithLatestValues wait for it, while CreateNewWorkbook and ExportSpreadsheet return
 * without waiting.
 */
using System;
using System.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using Telerik.Windows.Controls;
using Telerik.Windows.Documents.Spreadsheet.Formatting.FormatStrings.Builders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Shapes;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using UI.Reporting.Views;
using UI.WpfCore.ViewModels;
using ImageSource = Telerik.Windows.Documents.Media.ImageSource;

namespace UI.WpfCore.Spreadsheet.XlsxFormatProvider
{
    [Export(typeof(ISpreadsheetService)), Shared]
    public class SpreadsheetService : ISpreadsheetService
    {
        /// <summary>
        /// Passed as the timeout argument to every Telerik import and export call in this class.
        /// </summary>
        private static readonly TimeSpan? DoNotTimeout = null;
        /// <summary>
        /// Resolved once during type initialisation, so the IoC container must already hold an
        /// IDispatcher before this class is first used.
        /// </summary>
        private static readonly IDispatcher _dispatcher = IoC.Current.Container.GetInstance<IDispatcher>();

        #region Serialization

        /// <summary>
        /// Writes a 4-byte length followed by the XLSX bytes, so a 5,000-byte export adds 5,004
        /// bytes; the writer leaves the caller's stream open so more data can follow.
        /// </summary>
        public void Write(object workbook, Stream stream)
        {
            using (var writer = new BinaryWriter(stream, System.Text.Encoding.Default, true))
            {
                using (var memoryStream = new MemoryStream())
                {
                    // must set the provider to Xlsx. Since it uses a background thread, no background file provider will work, so
                    // Xlsx it is!
                    var formatProvider = new Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx.XlsxFormatProvider();
                    // export to spreadsheet processing done on the application dispatcher (UI thread) to prevent
                    // corruption of the spreadsheet when officially written to the stream
                    IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() => formatProvider.Export((Workbook) workbook, memoryStream, DoNotTimeout)).Wait();
                    writer.Write((int) memoryStream.Length);
                    writer.Write(memoryStream.ToArray());
                }
            }
        }

        /// <summary>
        /// Reads the layout Write produces: the int length, then that many bytes, leaving the
        /// stream open and positioned after the blob for whatever follows. If the stream ends
        /// early, ReadBytes returns fewer bytes and the import sees a truncated package.
        /// </summary>
        public object Read(Stream stream)
        {
            using (var reader = new BinaryReader(stream, System.Text.Encoding.Default, true))
            {
                var length = reader.ReadInt32();
                var xlsxArray = reader.ReadBytes(length);
                using (var memoryStream = new MemoryStream(xlsxArray))
                {
                    return new Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx.XlsxFormatProvider().Import(memoryStream, DoNotTimeout);
                }
            }
        }

        /// <summary>
        /// Refresh all dynamic data in the workbook.
        /// </summary>
        public async Task GenerateWithLatestValues(object workbook, DynamicCells dynamicFields)
        {
            // The whole refresh runs as one dispatcher action that this method awaits. That
            // includes clearing the removed-cell history at the end, so the next refresh does not
            // mark those cells again.
            await _dispatcher.BeginInvoke(() =>
            {
                var w = (Workbook)workbook;

                // Set remaining cell values
                var dictionaryFields = dynamicFields.GroupBy(x => x.Key.WorksheetName).ToDictionary(g => g.Key,
                    g => g.ToDictionary(x => x.Key, x => x.Value));

                // Delete cells
                var deletedCells = dynamicFields.RemovedCells.GroupBy(x => x.WorksheetName)
                    .ToDictionary(g => g.Key, g => g.ToList());

                // Worksheets are matched to the grouped entries by exact, case-sensitive name; a
                // sheet with no entries in either lookup is left untouched, and entries naming no
                // existing sheet are ignored.
                foreach (var sheet in w.Worksheets)
                {
                    // Edit cells
                    if (dictionaryFields.TryGetValue(sheet.Name, out var dynamicFieldsForSheet))
                    {
                        foreach (var keyValue in dynamicFieldsForSheet)
                        {
                            SetData(sheet, keyValue.Value, keyValue.Key);
                        }
                    }

                    // Delete
                    if (deletedCells.TryGetValue(sheet.Name, out var spreadsheetCellContextsForSheet))
                    {
                        // Deletions run after edits, so a cell that is both edited and removed
                        // ends up showing the deleted-reference text.
                        foreach (var cellContext in spreadsheetCellContextsForSheet)
                        {
                            sheet.Cells[cellContext.Row, cellContext.Column].SetValue(XamlStrings.Reference_Deleted);
                        }
                    }
                }

                // Reset state
                dynamicFields.ClearRemovedCellsHistory();
            });
        }

        /// <summary>
        /// A chart field is first asked for its chart; if that fails, the same field is still tried
        /// as plain text. Any failure becomes ParamRetrievalFailure with a null value, whatever
        /// status the field reported.
        /// </summary>
        private static DynamicDataRetrievalStatus TrySetData(IDynamicDataFieldWithInstance dynamicField,
            out object value)
        {
            IToyViewModel toyViewModel = dynamicField.Instance;

            // Chart
            if (dynamicField is IDynamicChartDataField chartDataField)
            {
                if (chartDataField.GetChartViewModel(toyViewModel, out IFitDetailsBindable chart) ==
                    DynamicDataRetrievalStatus.Success)
                {
                    value = chart;
                    return DynamicDataRetrievalStatus.Success;
                }
            }

            if (dynamicField.TryGetData(toyViewModel, out string dataString) == DynamicDataRetrievalStatus.Success)
            {
                value = dataString;
                return DynamicDataRetrievalStatus.Success;
            }

            value = null;
            return DynamicDataRetrievalStatus.ParamRetrievalFailure;
        }

        /// <summary>
        /// Writes one dynamic field into its cell: text goes through SetCell, a chart becomes a
        /// floating image at the cell, and a successful null result clears the cell. Failed
        /// retrieval writes an empty string, which clears the value and resets the format to
        /// General. A supplied cellValueformat is applied last, so it overrides the General format
        /// SetCell sets.
        /// </summary>
        public static void SetData(Worksheet w, IDynamicDataFieldWithInstance dynamicDataFieldWithInstance, SpreadsheetCellContext context, CellValueFormat cellValueformat = null)
        {
            var cell = w.Cells[context.Row, context.Column];
            if (TrySetData(dynamicDataFieldWithInstance, out var newFieldData) == DynamicDataRetrievalStatus.Success)
            {
                if (newFieldData is string stringVal)
                {
                    SetCell(w, cell, stringVal);
                }
                else if (newFieldData is IFitDetailsBindable fitDetailsBindable)
                {
                    InsertChartAsImage(w, context, fitDetailsBindable);
                }
                else if (newFieldData == null)
                {
                    cell.ClearValue();
                }
            }
            else // If we try to paste spreadsheet cell(s) from a spreadsheet cell where the data could not be found
            {
                SetCell(w, cell, string.Empty);
            }


            if (cellValueformat != null)
            {
                cell.SetFormat(cellValueformat);
            }
        }

        /// <summary>
        /// Parses in the order double, DateTime, blank, then text, all with the current culture. So
        /// "007" is stored as the number 7 and "1e3" as 1000. Every path, including the cleared
        /// one, ends by setting the General format.
        /// </summary>
        private static void SetCell(Worksheet w, CellSelection c, string value)
        {
            // Code can break down if the target cell doesn't have any format set, so it's best to explicitly define formatting of the target as general
            if (double.TryParse(value, out var doubleValue))
            {
                c.SetValue(doubleValue);
            }
            else if (DateTime.TryParse(value, out var dateValue))
            {
                c.SetValue(dateValue);
            }
            else if (string.IsNullOrWhiteSpace(value))
            {
                c.ClearValue();
            }
            else
            {
                c.SetValueAsText(value);
            }

            c.SetFormat(CellValueFormat.GeneralFormat);
        }

        /// <summary>
        /// Builds a number format from the project's displayed length decimals, using 3 when no
        /// IFacade is resolved. It includes a thousands separator only when the current culture's
        /// group separator is not blank, and only the first string from the builder is used.
        /// </summary>
        public static CellValueFormat GetApplicationPrecisionFormat()
        {
            bool useThousandSeparator = !string.IsNullOrWhiteSpace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator);
            return new CellValueFormat(NumberFormatStringBuilder.BuildFormatStrings(
                IoC.Current.Container.GetInstance<IFacade>()?.Settings.ProjectUnits.LengthDecimalsDisplayed ?? 3, useThousandSeparator).First());
        }

        /// <summary>
        /// Renders an ErrorSetChartView off screen and places the bitmap in the worksheet. For an
        /// image context whose ImageId matches an existing image, that image's picture and size are
        /// replaced; otherwise a new image is added at the cell. Any exception is shown in a
        /// message box instead of being thrown, so SetData carries on.
        /// </summary>
        private static void InsertChartAsImage(Worksheet worksheet, SpreadsheetCellContext c, IFitDetailsBindable fitDetailsBindable)
        {
            double width = 720;  // This will scale to the data, so adjust for aesthetic
            int height =  400;   // "
            FloatingImage floatingImageIfExists = null;
            if (c is SpreadsheetImageCellContext imageCellContext)
            {
                // FirstOrDefault gives null when no image has this id, which falls through to
                // adding a new image.
                floatingImageIfExists = worksheet.Images.FirstOrDefault(img => img.Id == imageCellContext.ImageId);
            }

            try
            {
                // Reposing viewmodel data
                var chartView = new ErrorSetChartView();
                chartView.ShowChartTitle = true;

                var reportingInstance = new ErrorSetChartViewModel();
                reportingInstance.FacadeHolder = fitDetailsBindable;
                chartView.DataContext = reportingInstance;
                chartView.ConfigureViewForReporting(fontSize: 12);

                // Set fixed size for the UserControl
                chartView.Width = width;
                chartView.Height = height;
                chartView.UpdateLayout();

                // Create a HwndSource to host the visual for rendering
                using (var source = new HwndSource(new HwndSourceParameters())
                {
                    RootVisual = chartView // Add the visual to the source
                })
                {
                    // The HwndSource gives the chart a presentation source; measuring and
                    // arranging at the fixed size then sets the ActualWidth and ActualHeight that
                    // size the bitmap.
                    chartView.Measure(new System.Windows.Size(width, height));      // Measure with the exact chart size
                    chartView.Arrange(new Rect(0, 0, width, height));         // Arrange with the exact chart size
                    chartView.UpdateLayout();

                    var bmp = new RenderTargetBitmap((int)chartView.ActualWidth, (int)chartView.ActualHeight, 96, 96, PixelFormats.Pbgra32);
                    bmp.Render(chartView);
                    using (var ms = new MemoryStream())
                    {
                        var bmpEncoder = new BmpBitmapEncoder();
                        bmpEncoder.Frames.Add(BitmapFrame.Create(bmp));
                        bmpEncoder.Save(ms);

                        if (floatingImageIfExists != null)
                        {
                            floatingImageIfExists.ImageSource = new ImageSource(ms, ".bmp");
                            floatingImageIfExists.Width = (int)chartView.ActualWidth;
                            floatingImageIfExists.Height = (int)chartView.ActualHeight;
                        }
                        else
                        {
                            // New images are anchored at the target cell's top-left corner with
                            // zero offset.
                            var floatingImage = new FloatingImage(worksheet, new CellIndex(c.Row, c.Column), 0, 0) { ImageSource = new ImageSource(ms, ".bmp") };
                            floatingImage.Width = (int)chartView.ActualWidth;
                            floatingImage.Height = (int)chartView.ActualHeight;

                            worksheet.Images.Add(floatingImage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to insert chart: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion

        /// <summary>
        /// Returns the workbook at once; the RadSpreadsheet that takes it is created later on the
        /// dispatcher, so the caller can receive the workbook before that assignment runs.
        /// </summary>
        public object CreateNewWorkbook()
        {
            var w = new Workbook();
            // Creating RadSpreadsheet needs to be on the UI dispatcher. Other methods reach the
            // UI dispatcher through BeginInvoke, so do not use _dispatcher.Wait() here to avoid
            // a thread deadlock.
            _dispatcher.BeginInvoke(() =>
            {
                var spreadsheet = new RadSpreadsheet();
                spreadsheet.Workbook = w;
            });
            return w;
        }

        /// <summary>
        /// Clears undo history if there is one; any exception is swallowed, so a failure here never
        /// reaches the caller.
        /// </summary>
        public void ClearHistory(object workbook)
        {
            var xlsx = (Workbook) workbook;
            try
            {
                xlsx.History?.Clear();
            }
            catch
            {
                // Do Nothing
            }
        }

        /// <summary>
        /// Queues the export and returns without waiting, so the file may not be written yet when
        /// this returns. File.Create overwrites any existing file at path, and a bad format or path
        /// fails inside the queued action rather than here.
        /// </summary>
        public void ExportSpreadsheet(object workbook, string path, SpreadsheetSaveFormat spreadsheetSaveFormat)
        { 
            _dispatcher.BeginInvoke(() =>
            {
                var xlsx = (Workbook) workbook;
                var provider = GetWorkbookFormatProvider(spreadsheetSaveFormat);
                using (var stream = File.Create(path))
                {
                    provider.Export(xlsx, stream, DoNotTimeout);
                }
            });
        }

        private static IWorkbookFormatProvider GetWorkbookFormatProvider(SpreadsheetSaveFormat spreadsheetSaveFormat)
        {
            // Only Xlsx, Pdf, Csv and Txt are supported; any other value throws
            // ArgumentOutOfRangeException. A new provider is created per call.
            return spreadsheetSaveFormat switch
            {
                SpreadsheetSaveFormat.Xlsx => new Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx.XlsxFormatProvider(),
                SpreadsheetSaveFormat.Pdf => new Telerik.Windows.Documents.Spreadsheet.FormatProviders.Pdf.PdfFormatProvider(),
                SpreadsheetSaveFormat.Csv => new Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv.CsvFormatProvider(),
                SpreadsheetSaveFormat.Txt => new Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Txt.TxtFormatProvider(),
                _ => throw new ArgumentOutOfRangeException(nameof(spreadsheetSaveFormat), spreadsheetSaveFormat, null),
            };
        }

        /// <summary>
        /// Returns false with a null workbook on any failure, such as a missing file or content
        /// that is not valid XLSX.
        /// </summary>
        public bool TryCreateWorkbookFromXlsxFile(string importFilePath, out object workbookWithImportedXlsx)
        {
            workbookWithImportedXlsx = null;

            try
            {
                // FileShare.ReadWrite lets the import read a file that another process still has
                // open for writing.
                using (var stream = new FileStream(importFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var workbookProvider = new Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx.XlsxFormatProvider();                    
                    workbookWithImportedXlsx = workbookProvider.Import(stream, DoNotTimeout);

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
