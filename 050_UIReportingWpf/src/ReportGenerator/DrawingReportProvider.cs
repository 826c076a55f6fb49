/*
 * Base for report providers that turn drawing pages into laid-out WPF views. CreateDrawingView
 * builds a view model for one page, measures and arranges its view at the requested size, and
 * loads the drawing into it. It then keeps the graphics pane view model that the new view model
 * exposes, so the next page is handed the same pane. Views registered through
 * AddDrawingViewForPostProcessing are held until CleanUp, which cleans up each one, empties the
 * list and disposes the shared pane.
 */
using System.Collections.Generic;
using System.Windows;

using GARSALIA.Data.Metrology;

using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Graphics3D.ViewModels;
using UI.Injection;
using UI.Reporting.Wpf.ViewModels;
using UI.Reporting.Wpf.Views;

namespace UI.Reporting.Wpf.ReportGenerator
{
    public abstract class DrawingReportProvider
    {
        protected DrawingReportProvider()
        {
        }

        protected IDispatcher Dispatcher
        {
            get { return IoC.Current.Container.GetInstance<IDispatcher>(); }
        }

        /// <summary>
        /// Starts null, so the first CreateDrawingView call passes null; each later call passes the
        /// pane exposed by the previous page's view model.
        /// </summary>
        private ReusableGraphicsPaneViewModel _sharedGraphicsPaneViewModel;

        public abstract void AddDrawing(DrawingToyViewModel drawingToyViewModel, string comments);

        protected DrawingView CreateDrawingView(DrawingToy drawingToy, int pageNum, Size renderSize)
        {
            var drawingViewModel = new DrawingViewModel(pageNum, _sharedGraphicsPaneViewModel);
            var drawingView = new DrawingView(drawingViewModel);
            // The view is measured and arranged at the page size before the drawing is loaded into
            // it.
            drawingView.Measure(renderSize);
            drawingView.Arrange(new Rect(renderSize));
            drawingViewModel.LoadFromToy(drawingToy, true);
            _sharedGraphicsPaneViewModel = drawingViewModel.SharedGraphicsPaneViewModel;
            return drawingView;
        }

        protected readonly List<DrawingView> _drawingViewsToCleanup = new List<DrawingView>();

        public void AddDrawingViewForPostProcessing(DrawingView drawingView)
        {
            _drawingViewsToCleanup.Add(drawingView);
        }

        public void CleanUp()
        {
            // Every view registered since the last CleanUp is cleaned up, and the list is emptied
            // so a view is not cleaned twice.
            foreach (var drawingView in _drawingViewsToCleanup)
            {
                drawingView.Cleanup(true);
            }
            _drawingViewsToCleanup.Clear();

            _sharedGraphicsPaneViewModel?.Dispose();
        }
    }
}
