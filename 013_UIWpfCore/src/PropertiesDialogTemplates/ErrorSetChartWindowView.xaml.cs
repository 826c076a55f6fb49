/*
 * Highlights error-set chart points as the user selects them, keeping the drawn markers and the
 * underlying point data in step. The constructor wires zoom, tooltip and selection behaviors onto
 * the chart, and once loaded the window passes its view model to the inner chart view. On each
 * selection change, the handler finds the point's marker ellipse in the series visual tree and
 * recolors it. It tracks the marker in RedEllipses and sets the matching data point's label and
 * selected flags. Any exception inside the handler is logged and swallowed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GARSALIA.Logging;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using UI.BusinessLogic;
using UI.BusinessLogic.DisplayProperties;
using UI.Reporting.Views;
using UI.WpfCore.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore.PropertiesDialogTemplates
{
    /// <summary>
    ///     Interaction logic for ErrorSetChartWindowView.xaml
    /// </summary>
    [System.Composition.Export]
    public partial class ErrorSetChartWindowView : GarsaliaWindow
    {
        /// <summary>
        ///     The logger.
        /// </summary>
        private static readonly ILogIt Logger = LogItFactory.Instance.GetLogger(nameof(ErrorSetChartWindowView));

        /// <summary>
        /// The red ellipses.
        /// </summary>
        private List<Ellipse> RedEllipses = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorSetChartWindowView"/> class.
        /// </summary>
        public ErrorSetChartWindowView() : base(null)
        {
            InitializeComponent();
            ErrorChartView.SetChartAndZoomBehavior();
            // Both behaviors are looked up in this window's resources, so InitializeComponent must
            // run first for the keys to resolve.
            ErrorChartView.ErrorSetCartesianChart.Behaviors.Add(this.FindResource("toolTipBehavior") as ChartBehavior);
            ErrorChartView.ErrorSetCartesianChart.Behaviors.Add(this.FindResource("selectionBehavior") as ChartBehavior);
            // The view model is copied to the chart view on Loaded rather than here, so it picks
            // up whatever DataContext the window holds by then.
            Loaded += this.ErrorSetChartWindowView_Loaded;
        }

        /// <summary>
        /// The error set chart window view_ loaded.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ErrorSetChartWindowView_Loaded(object sender, RoutedEventArgs e)
        {
            // If the window's DataContext is not an ErrorSetChartViewModel, the as-cast hands the
            // chart view null.
            ErrorChartView.DataContext = (this.DataContext as ErrorSetChartViewModel);
        }

        /// <summary>
        /// The chart selection behavior_on selection changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ChartSelectionBehavior_OnSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            try
            {
                // The hard cast throws for any other DataContext type, and the catch below absorbs
                // that; a null anywhere along the chain yields null, which ends the handler with
                // nothing recolored.
                var chartPoints = (((ErrorSetChartViewModel)ErrorChartView.ErrorSetCartesianChart.DataContext)?.FacadeHolder?.Errors as IMultiSelectableValues)?.NonGenericDataSource?.OfType<IChartPoint>().ToList();
                if (chartPoints is null) return;
                var defaultLinebrush = Application.Current.TryFindResource("ChartNormalPointFillBrush") as SolidColorBrush;
                var redLinebrush = Application.Current.TryFindResource("TableHeaderHoverBackgroundBrush") as SolidColorBrush;

                // removing point selection
                if (e.RemovedPoints.Count > 0)
                {
                    // Only the first removed point is processed per event.
                    var removedPoint = e.RemovedPoints[0];

                    // Traverse the visual tree to find the ellipse
                    var ellipse = (removedPoint.Presenter as LineSeries)?.ChildrenOfType<ContentPresenter>().FirstOrDefault(cp => cp.Tag == removedPoint)?.ChildrenOfType<Ellipse>().FirstOrDefault();

                    // When the marker cannot be found, every tracked marker goes back to the
                    // default fill and the list is emptied; the return also skips this event's
                    // added points.
                    if (ellipse is null)
                    {
                        foreach (var item in RedEllipses)
                        {
                            item.Fill = defaultLinebrush;
                        }
                        RedEllipses?.Clear();
                        return;
                    }
                    ellipse.Fill = defaultLinebrush;
                    RedEllipses.Remove(ellipse);
                    // DataItem is compared by reference, so only the exact bound object has its
                    // label hidden and its selection cleared.
                    foreach (IChartPoint point in chartPoints)
                    {
                        if (point == removedPoint.DataItem)
                        {
                            point.LabelVisibility = false;
                            point.IsSelected = false;
                        }
                    }
                }

                // Highlight selected point
                if (e.AddedPoints.Count > 0)
                {
                    // As with removals, only the first added point is processed per event.
                    var addedPoint = e.AddedPoints[0];

                    // Traverse the visual tree to find the ellipse
                    var ellipse = (addedPoint.Presenter as LineSeries)?.ChildrenOfType<ContentPresenter>().FirstOrDefault(cp => cp.Tag == addedPoint)?.ChildrenOfType<Ellipse>().FirstOrDefault();

                    if (ellipse is null)
                    {
                        foreach (var item in RedEllipses)
                        {
                            item.Fill = defaultLinebrush;
                        }
                        RedEllipses?.Clear();
                        return;
                    }
                    // Apply red color to the ellipse
                    ellipse.Fill = redLinebrush;
                    // RedEllipses keeps each highlighted marker so that a later lookup failure can
                    // restore them all to the default fill.
                    RedEllipses.Add(ellipse);
                    foreach (IChartPoint point in chartPoints)
                    {
                        if (point == addedPoint.DataItem)
                        {
                            point.LabelVisibility = true;
                            point.IsSelected = true;
                        }
                    }
                }
            }
            catch
            {
                // Only a debug message is written; the exception itself is discarded.
                Logger.Debug("Failed to highlight/unhighlight points");
            }
        }
    }
}
