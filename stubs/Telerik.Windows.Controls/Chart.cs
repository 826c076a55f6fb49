// Stand-in for Telerik's chart view (RadCartesianChart, axes, line series, grid, annotations, pan-and-zoom behaviour and the
// Telerik.Charting data points): a plain control that holds its series as logical children, so that their bindings see its
// DataContext, and draws each line series as a polyline, again whenever the series' bound collection changes.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Charting
{
    public abstract class DataPoint
    {
        public bool IsSelected { get; set; }
        public object DataItem { get; set; }
        public object Presenter { get; set; }
    }

    public class CategoricalDataPoint : DataPoint
    {
        public double? Value { get; set; }
        public object Category { get; set; }
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class Axis : Control
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(object), typeof(Axis));

        public object Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Style LabelStyle { get; set; }
    }

    public class LinearAxis : Axis
    {
        /// <summary>
        /// Minimum and Maximum are ignored in this stub: the drawn range always runs from the
        /// smallest to the largest value across all series, whereas the library's axis uses these
        /// values when they are set.
        /// </summary>
        public double? Minimum { get; set; }
        public double? Maximum { get; set; }
    }

    public class CategoricalAxis : Axis
    {
    }

    public class CartesianChartGrid : Control
    {
        public Style MajorXLineStyle { get; set; }
        public Style MajorYLineStyle { get; set; }
    }

    public abstract class CartesianChartAnnotation : Control
    {
    }

    public class CartesianGridLineAnnotation : CartesianChartAnnotation
    {
        public static readonly DependencyProperty AxisProperty = DependencyProperty.Register(nameof(Axis), typeof(Axis), typeof(CartesianGridLineAnnotation));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(object), typeof(CartesianGridLineAnnotation));

        public Axis Axis { get => (Axis)GetValue(AxisProperty); set => SetValue(AxisProperty, value); }
        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public Brush Stroke { get; set; } = Brushes.Gray;
    }

    public abstract class CartesianSeries : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(CartesianSeries),
            new PropertyMetadata(null, (d, e) =>
            {
                // A bound collection that changes redraws the chart, as a new collection does.
                var series = (CartesianSeries)d;
                if (e.OldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= series.OnItemsChanged;
                if (e.NewValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += series.OnItemsChanged;
                series.OnItemsChanged(null, null);
            }));

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string ValueBinding { get; set; }
        public string CategoryBinding { get; set; }
        public ObservableCollection<CategoricalDataPoint> DataPoints { get; } = new();
        public Brush Stroke { get; set; } = Brushes.SteelBlue;
        public double StrokeThickness { get; set; } = 1.5;

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Dispatcher.InvokeAsync(() => (Parent as UIElement)?.InvalidateVisual());

        /// <summary>The points: DataPoints, or the items read through ValueBinding and CategoryBinding.</summary>
        internal IEnumerable<CategoricalDataPoint> Points()
        {
            if (ItemsSource == null) return DataPoints;
            return ItemsSource.Cast<object>().Select(item => new CategoricalDataPoint
            {
                DataItem = item,
                Presenter = this,
                Value = ValueBinding == null ? item as double? : Convert.ToDouble(item.GetType().GetProperty(ValueBinding)?.GetValue(item) ?? double.NaN),
                Category = CategoryBinding == null ? null : item.GetType().GetProperty(CategoryBinding)?.GetValue(item)
            });
        }
    }

    public class LineSeries : CartesianSeries
    {
    }

    public enum ChartPanZoomMode
    {
        None,
        Horizontal,
        Vertical,
        Both
    }

    public enum ChartDragMode
    {
        None,
        Pan,
        Zoom
    }

    public enum ChartMouseWheelMode
    {
        None,
        Zoom,
        PanHorizontally,
        PanVertically
    }

    public abstract class ChartBehavior : DependencyObject
    {
    }

    /// <summary>Keys and mouse buttons that together start a drag action.</summary>
    public class ChartKeyCombination
    {
        public List<System.Windows.Input.Key> Keys { get; } = new();
        public List<System.Windows.Input.MouseButton> MouseButtons { get; } = new();
    }

    /// <summary>
    /// Nothing reads these settings in this stub, and the chart handles no mouse input, so dragging
    /// and the mouse wheel don't pan or zoom as they do in the library. Only setting Zoom or
    /// PanOffset on the chart moves the lines.
    /// </summary>
    public class ChartPanAndZoomBehavior : ChartBehavior
    {
        public ObservableCollection<ChartKeyCombination> DragToPanKeyCombinations { get; } = new();
        public ObservableCollection<ChartKeyCombination> DragToZoomKeyCombinations { get; } = new();
        public ChartPanZoomMode PanMode { get; set; } = ChartPanZoomMode.Both;
        public ChartPanZoomMode ZoomMode { get; set; } = ChartPanZoomMode.Both;
        public ChartDragMode DragMode { get; set; } = ChartDragMode.Pan;
        public ChartMouseWheelMode MouseWheelMode { get; set; } = ChartMouseWheelMode.Zoom;
        public double DragToZoomThreshold { get; set; } = 5;
    }

    /// <summary>Shows a tooltip for the point under the mouse.</summary>
    public class ChartTooltipBehavior : ChartBehavior
    {
    }

    /// <summary>Selects data points on click and reports the added and removed points.</summary>
    public class ChartSelectionBehavior : ChartBehavior
    {
#pragma warning disable CS0067
        /// <summary>
        /// Never raised in this stub, since clicks select no point, whereas the library raises it
        /// when points are selected or deselected.
        /// </summary>
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;
#pragma warning restore CS0067
    }

    public class ChartSelectionChangedEventArgs : EventArgs
    {
        public ChartSelectionChangedEventArgs(IList<DataPoint> addedPoints, IList<DataPoint> removedPoints)
        {
            AddedPoints = addedPoints;
            RemovedPoints = removedPoints;
        }

        public IList<DataPoint> AddedPoints { get; }
        public IList<DataPoint> RemovedPoints { get; }
    }
}

namespace Telerik.Windows.Controls
{
    [ContentProperty(nameof(Series))]
    public class RadCartesianChart : Control
    {
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(nameof(Zoom), typeof(Size), typeof(RadCartesianChart),
            new FrameworkPropertyMetadata(new Size(1, 1), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty PanOffsetProperty = DependencyProperty.Register(nameof(PanOffset), typeof(Point), typeof(RadCartesianChart),
            new FrameworkPropertyMetadata(new Point(), FrameworkPropertyMetadataOptions.AffectsRender));

        public RadCartesianChart()
        {
            Series.CollectionChanged += (s, e) =>
            {
                // The series are the chart's logical children, so they take its DataContext and
                // their bindings resolve against it.
                foreach (var series in e.OldItems?.OfType<CartesianSeries>() ?? [])
                    RemoveLogicalChild(series);
                foreach (var series in e.NewItems?.OfType<CartesianSeries>() ?? [])
                    AddLogicalChild(series);
                InvalidateVisual();
            };
        }

        protected override IEnumerator LogicalChildren => Series.GetEnumerator();

        /// <summary>
        /// The axes and the grid are never drawn in this stub, unlike the library's chart, which
        /// shows them with their labels and titles.
        /// </summary>
        public Axis HorizontalAxis { get; set; }
        public Axis VerticalAxis { get; set; }
        public CartesianChartGrid Grid { get; set; }
        public ObservableCollection<CartesianSeries> Series { get; } = new();
        public ObservableCollection<CartesianChartAnnotation> Annotations { get; } = new();
        public ObservableCollection<ChartBehavior> Behaviors { get; } = new();
        public Size Zoom { get => (Size)GetValue(ZoomProperty); set => SetValue(ZoomProperty, value); }
        public Point PanOffset { get => (Point)GetValue(PanOffsetProperty); set => SetValue(PanOffsetProperty, value); }

        /// <summary>Draws each series as a polyline over the value range of all series, zoomed and panned, and the value annotations as lines.</summary>
        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            var series = Series.Select(s => (s, points: s.Points().Where(p => p.Value.HasValue && !double.IsNaN(p.Value.Value)).ToList())).ToList();
            var values = series.SelectMany(x => x.points.Select(p => p.Value.Value)).ToList();
            if (values.Count == 0) return;
            double min = values.Min(), max = values.Max(), span = max > min ? max - min : 1;
            double width = ActualWidth * Zoom.Width, height = ActualHeight * Zoom.Height;
            Point Map(int index, int count, double value) => new(PanOffset.X + (count > 1 ? index * width / (count - 1) : width / 2), PanOffset.Y + height - (value - min) / span * height);
            foreach (var (s, points) in series)
            {
                var pen = new Pen(s.Stroke, s.StrokeThickness);
                for (int i = 1; i < points.Count; i++)
                    dc.DrawLine(pen, Map(i - 1, points.Count, points[i - 1].Value.Value), Map(i, points.Count, points[i].Value.Value));
            }
            foreach (var line in Annotations.OfType<CartesianGridLineAnnotation>())
                if (line.Value != null && double.TryParse(line.Value.ToString(), out double v))
                    dc.DrawLine(new Pen(line.Stroke, 1), Map(0, 1, v) with { X = 0 }, Map(0, 1, v) with { X = ActualWidth });
        }
    }
}
