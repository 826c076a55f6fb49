namespace UI.Reporting.Wpf.ReportGenerator;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using GARSALIA.Core;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Reports;
using UI.Reporting.Wpf.ViewModels;
using UI.Reporting.Wpf.Views;

/// <inheritdoc />
public class WpfDrawingReportProvider : DrawingReportProvider
{
    private readonly WpfReportGenerator _reportGenerator;

    /// <summary>
    /// Report provider for Drawing
    /// </summary>
    public WpfDrawingReportProvider(WpfReportGenerator generator)
    {
        this._reportGenerator = generator;
    }

    /// <inheritdoc />
    public override void AddDrawing(DrawingToyViewModel drawingToyViewModel, string comments)
    {
        // had to put a call to the UI thread to avoid a crossthread error occuring in drawing view
        Dispatcher.Invoke(() =>
        {
            // Only the Figure type is placed on the current page; every other drawing type gets a
            // page of its own.
            if (drawingToyViewModel.DrawingType == DrawingType.Figure)
            {
                AddDrawingFigureToCurrentPage(drawingToyViewModel, comments);
            }
            else
            {
                AddDrawingFullPage(drawingToyViewModel);
            }

            // ReadOnly is cleared after the drawing is placed, on the same dispatcher call, so the
            // view model is left editable whichever path was taken.
            drawingToyViewModel.ReadOnly = false;
        });
    }

    private void AddDrawingFullPage(DrawingToyViewModel drawingToyViewModel)
    {
        var pageSize = drawingToyViewModel.GetPageMediaSize();
        // The page size comes from the drawing's media size, while the view below is sized from
        // PageWidth and PageHeight.
        FixedPage page = _reportGenerator.GetNewPage(drawingToyViewModel.PageOrientation, new Size(pageSize.Width, pageSize.Height));

        // The page number is read after GetNewPage, so the view gets the number of the page it is
        // placed on.
        DrawingView drawingView = CreateDrawingView(drawingToyViewModel.Toy, _reportGenerator.PageNum,
            new Size(drawingToyViewModel.PageWidth, drawingToyViewModel.PageHeight));
        var grid = new Grid();
        page.Children.Add(grid);
        grid.Children.Add(drawingView);

        // The watermark is added to the same grid after the drawing view, so it draws on top of
        // the drawing.
        if (IoC.Current.Container.GetInstance<ILicenseAndAnalyticsWrapper>().DemoLicense || !Inspire.IsLicensed)
        {
            grid.Children.Add(ReportGenerator.GetDemoWatermark());
        }

        // The view is kept so that page-total fields can be filled in once the full page count is
        // known.
        AddDrawingViewForPostProcessing(drawingView);
    }

    private void AddDrawingFigureToCurrentPage(DrawingToyViewModel drawingToyViewModel, string comments)
    {
        var tgtSize = new Size() { Width = drawingToyViewModel.PageWidth, Height = drawingToyViewModel.PageHeight };

        // A page must exist before AvailableWidth and AvailableHeight are read for the fit checks
        // below.
        if (!_reportGenerator.PageIsInitialized)
        {
            _reportGenerator.InitializeNewPage(null);
        }

        //if figure is wider than AvailableWidth, scale it down
        if (tgtSize.Width > _reportGenerator.AvailableWidth)
        {
            // Width and height share one factor to keep the aspect ratio, for example 800 by 600
            // into 400 available gives 0.5 and 400 by 300.
            double sf = _reportGenerator.AvailableWidth / tgtSize.Width;
            tgtSize.Width *= sf;
            tgtSize.Height *= sf;
        }

        //if the drawing doesn't fit on the page, start a new page
        if (tgtSize.Height > _reportGenerator.AvailableHeight && !_reportGenerator.PageIsEmpty)
        {
            // A new page is started only when the current one already holds content; an empty page
            // would gain no room, so the figure is scaled instead.
            _reportGenerator.InitializeNewPage(null);
        }

        //if figure is still bigger than AvailableHeight, scale it down
        if (tgtSize.Height > _reportGenerator.AvailableHeight)
        {
            // Same-factor scale to fit the height, for example 400 by 300 into 150 available gives
            // 0.5 and 200 by 150.
            double sf = _reportGenerator.AvailableHeight / tgtSize.Height;
            tgtSize.Width *= sf;
            tgtSize.Height *= sf;
        }

        // The view is created after any page break, so the page number it receives is the page the
        // figure lands on.
        var drawingView = CreateDrawingView(drawingToyViewModel.Toy, _reportGenerator.PageNum, tgtSize);
        AddDrawingViewForPostProcessing(drawingView);

        var par = new Viewbox()
        {
            Child = drawingView,
            Width = tgtSize.Width,
            Height = tgtSize.Height,
            Margin = new Thickness(0, 0, 0, 20),
        };

        _reportGenerator.AddElement(par, comments, true);
    }

    /// <summary>
    /// If there are textboxAnnotations used in the drawing then we have to deal with the name tags needing the page total and replace it once we know the page total.
    /// </summary>
    public void DrawingPostProcessing(int pageTotal)
    {
        foreach (var drawingView in _drawingViewsToCleanup)
        {
            foreach (var item in drawingView.ViewModel.TextBoxAnnotationViewModelsForReporting)
            {
                // PageTotal must be set before UpdateField, because the refresh of the page-total
                // field reads it.
                item.PageTotal = pageTotal;
                item.UpdateField(typeof(RtbPageTotalField));
            }
        }
    }
}
