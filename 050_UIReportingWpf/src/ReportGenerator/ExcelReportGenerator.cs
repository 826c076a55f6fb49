/*
 * Builds a ClosedXML workbook out of WPF elements. AddElement lays each element out at PageWidth
 * and hosts it in an HwndSource. It renders the element to a bitmap, places the bitmap as a
 * picture at column A of CurrentRow and sets that row's height to match. CurrentRow is the cursor
 * shared with the drawing and table providers, which are given this instance. InitializeNewPage
 * either renames a still-empty sheet, starts a new sheet, or inserts a page break at the cursor.
 * FinalizeAndExport sizes the columns on every sheet and saves to the base class's file name.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using ClosedXML.Excel;

using UI.Injection;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.Reporting.Wpf.ReportGenerator
{
    public class ExcelReportGenerator : ReportGenerator
    {
        private readonly ExcelDrawingReportProvider _drawingReportProvider;
        private readonly ExcelTableReportProvider _tableReportProvider;

        private IDispatcher Dispatcher
        {
            get { return IoC.Current.Container.GetInstance<IDispatcher>(); }
        }

        public IXLWorkbook Workbook { get; private set; }

        public IXLWorksheet CurrentWorksheet { get; private set; }

        public int CurrentRow { get; set; }

        /// <summary>
        /// Device-independent width used both as the layout width in AddElement and as the limit
        /// that drawings are shrunk to.
        /// </summary>
        public double PageWidth = 816d;
        
        /// <summary>
        /// The constructor overwrites this default with its newPageForEachItem argument.
        /// </summary>
        protected override bool _newPageForEachItem { get; } = true;

        public ExcelReportGenerator(IFacade facade, bool newPageForEachItem = true) : base(facade)
        {
            _drawingReportProvider = new ExcelDrawingReportProvider(this);
            _tableReportProvider = new ExcelTableReportProvider(this);

            _newPageForEachItem = newPageForEachItem;
            
            Workbook = new XLWorkbook();
            // A new workbook starts with one sheet and row 1; InitializeNewPage treats CurrentRow
            // == 1 as meaning the current sheet is still empty.
            CurrentWorksheet = Workbook.AddWorksheet();
            CurrentRow = 1;
        }
        
        public override DrawingReportProvider DrawingReportProvider
        {
            get { return _drawingReportProvider; }
        }

        public override TableReportProvider TableReportProvider
        {
            get { return _tableReportProvider; }
        }
        
        protected override void FinalizeAndExport()
        {
            foreach (var worksheet in Workbook.Worksheets)
            {
                // The minimum column width shrinks with the display scale, for example 10.5 / 1.5
                // = 7 at a scale factor of 1.5; there is no maximum.
                worksheet.Columns().AdjustToContents(10.5 / ApplicationRuntimeState.Instance.DisplayScaleFactor, Double.MaxValue);
            }

            Workbook.SaveAs(_reportFileName);
        }

        public override void InitializeNewPage(string pageName = null)
        {
            // Nothing has been written yet, so the empty sheet is reused under the page's name
            // rather than leaving a blank sheet behind.
            if (CurrentRow == 1)
            {
                CurrentWorksheet.Name = FormatWorksheetName(pageName);
                return;
            }
            if (_newPageForEachItem)
            {
                CurrentWorksheet = Workbook.AddWorksheet(FormatWorksheetName(pageName));
                CurrentRow = 1;
                return;
            }

            // When all items share one sheet, a page break is inserted before the next row to be
            // written.
            CurrentWorksheet.PageSetup.AddHorizontalPageBreak(CurrentRow);
        }
        
        public override void AddElement(FrameworkElement newElement, string comments = null, bool addVerticalFlowSpacing = false)
        {
            double bmpHeight = 0;
            Dispatcher.Invoke(() =>
            {
                // The width is fixed while the height is unbounded, so the element reports its
                // natural height for that width.
                var newSize = new Size(PageWidth, Double.PositiveInfinity);
                newElement.Width = PageWidth;

                newElement.Measure(newSize);
                newElement.Arrange(new Rect(newElement.DesiredSize));

                // Roots the element in a presentation source so it can be rendered off screen; the
                // source is disposed in the finally block.
                var hostSource = new HwndSource(new HwndSourceParameters()) { RootVisual = newElement };

                try
                {
                    Dispatcher.Wait();

                    // The size is truncated to whole pixels at 96 DPI, so one pixel matches one
                    // device-independent unit; for example 816.7 x 400.2 gives 816 x 400.
                    var bmp = new RenderTargetBitmap((Int32)newElement.DesiredSize.Width,
                                                     (Int32)newElement.DesiredSize.Height,
                                                     96d,
                                                     96d,
                                                     PixelFormats.Pbgra32);

                    bmp.Render(newElement);
                    bmpHeight = bmp.Height;
                    var stream = new MemoryStream();
                    var encoder = new BmpBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bmp));
                    encoder.Save(stream);

                    CurrentWorksheet.AddPicture(stream)
                                    .MoveTo(CurrentWorksheet.Cell(CurrentRow, 1), 5, 5);
                    // Converts pixels to points, at 72 points per 96 pixels, corrected by the
                    // display scale. For example a 528-pixel bitmap gives a 396-point row at scale
                    // 1 and 316.8 points at scale 1.25.
                    var cellToPoint = 72d / (96d * ApplicationRuntimeState.Instance.DisplayScaleFactor);
                    CurrentWorksheet.Row(CurrentRow).Height = bmpHeight * cellToPoint;
                    // Dispose is empty for MemoryStream so no need to try/finally
                    stream.Dispose();
                }
                finally
                {
                    hostSource?.Dispose();
                }
            });

            // Each element takes its own row, then an optional comment row, then an optional blank
            // row. An element at row 1 with a comment and spacing puts the comment on row 2 and
            // the next element on row 4.
            CurrentRow++;

            if (!String.IsNullOrWhiteSpace(comments))
            {
                CurrentWorksheet.Cell(CurrentRow, 1).Value = comments;
                CurrentRow++;
            }

            if (addVerticalFlowSpacing)
            {
                CurrentRow++;
            }
        }

        /// <summary>
        /// Keeps sheet names within Excel's 31-character limit and unique within the workbook. A
        /// 40-character name becomes its first 28 characters plus "...". If "Summary" is taken,
        /// "Summary2" is tried; if that is also taken, the "2" is stripped and "Summary3" is tried.
        /// </summary>
        private string FormatWorksheetName(string pageName)
        {
            if (pageName == null)
            {
                // A null page name passes through unchanged, so the sheet name is set to null.
                return null;
            }
            var desiredName = pageName;
            if (desiredName?.Length > 31)
            {
                desiredName = desiredName.Substring(0, 28) + "...";
            }
            var count = 1;
            var countstring = count.ToString();
            while (Workbook.Worksheets.Contains(desiredName))
            {
                if (desiredName.EndsWith(countstring))
                {
                    // The previous counter is removed before the next one is appended, so suffixes
                    // do not pile up as in "Summary23".
                    desiredName = desiredName.Substring(0, desiredName.LastIndexOf(countstring));
                }
                count++;
                countstring = count.ToString();

                desiredName += countstring;
                if (desiredName?.Length > 31)
                {
                    // When the suffix pushes the name past 31 characters, it is rebuilt from the
                    // original name. For count 2 this is 27 characters + "..." + "2" = 31.
                    desiredName = pageName.Substring(0, 28 - countstring.Length) + "..." + countstring;
                }
            }
            return desiredName;
        }
    }
}
