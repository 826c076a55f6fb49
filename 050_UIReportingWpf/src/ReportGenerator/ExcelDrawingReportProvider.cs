/*
 * Adds one drawing page to an Excel report as a picture. The page keeps the drawing's own
 * dimensions, shrunk proportionally when it is wider than the generator's PageWidth. The view is
 * built on the dispatcher, graphics-engine and dispatcher work is allowed to finish, and the view
 * is then passed to the generator, which renders it into the current worksheet. The view is
 * finally registered for the base class's CleanUp.
 */
using System.Windows;

using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;

using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection;
using UI.Reporting.Wpf.Views;

namespace UI.Reporting.Wpf.ReportGenerator
{
    public class ExcelDrawingReportProvider : DrawingReportProvider
    {
        private readonly ExcelReportGenerator _reportGenerator;

        public ExcelDrawingReportProvider(ExcelReportGenerator generator)
        {
            _reportGenerator = generator;
        }

        public override void AddDrawing(DrawingToyViewModel drawingToyViewModel, string comments)
        {
            var placeholderRenderSize = new Size
            {
                Width = drawingToyViewModel.PageWidth,
                Height = drawingToyViewModel.PageHeight
            };

            // Width and height are scaled by the same factor; for example a 1224 x 792 page with
            // PageWidth 816 gives factor 0.667 and a size of 816 x 528. Pages no wider than
            // PageWidth keep their size.
            if (placeholderRenderSize.Width > _reportGenerator.PageWidth)
            {
                double shrinkFactor = _reportGenerator.PageWidth / placeholderRenderSize.Width;
                placeholderRenderSize.Width *= shrinkFactor;
                placeholderRenderSize.Height *= shrinkFactor;
            }

            DrawingView drawingView = null;

            Dispatcher.Invoke(() =>
            {
                // The page number given to the view is the current worksheet's PagesTall setting.
                drawingView =
                    CreateDrawingView(drawingToyViewModel.Toy, _reportGenerator.CurrentWorksheet.PageSetup.PagesTall, placeholderRenderSize);
            });

            // Wait for any graphics engine work to be finished before rendering the grahics pane, otherwise things may be rendered from the previous page state.
            _reportGenerator.Facade.GraphicsPaneMgr.WaitForQueueToCatchUp();

            Dispatcher.Wait();

            // The trailing true asks for a blank spacing row after the picture and any comment
            // row.
            _reportGenerator.AddElement(drawingView, comments, true);
            // Registered so that CleanUp releases the view after the report has been exported.
            AddDrawingViewForPostProcessing(drawingView);
        }
    }
}
