/*
 * Code-behind for an error-set chart that serves both interactive use and image export.
 * Interaction is opt-in: SetChartAndZoomBehavior attaches a pan-and-zoom behavior, and only if it
 * ran before the chart's Loaded event does that handler push delete, deselect and zoom shortcuts
 * into the hosting window. ConfigureViewForReporting restyles the chart from application brushes
 * and detaches that behavior, and SaveAsImage writes the rendered view to a file. Deletion and
 * deselection go through the chart's ErrorSetChartViewModel, and FitDetails is forwarded to it on
 * change.
 */
using System;
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Telerik.Charting;
using System.Windows.Media.Imaging;
using UI.WpfCore.ViewModels;
using UI.Interfaces.UI;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using System.Windows.Input;
using UI.WpfCore.Base;
using System.IO;
using UI.BusinessLogic.Bindables.Components;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using Key = UI.Interfaces.UI.Key;
using ModifierKeys = UI.Interfaces.UI.ModifierKeys;
using Size = System.Windows.Size;


namespace UI.Reporting.Views;

/// <summary>
/// ErrorSetChartView
/// </summary>
[Export]
public partial class ErrorSetChartView : GarsaliaViewBase, ISupportDialog {
    public bool ShowErrorPoints {
        get => (bool) GetValue(ShowErrorPointsProperty);
        set => SetValue(ShowErrorPointsProperty, value);
    }

    public static readonly DependencyProperty ShowErrorPointsProperty =
        DependencyProperty.Register("ShowErrorPoints", typeof(bool), typeof(ErrorSetChartView),
            new PropertyMetadata(false));

    /// <summary>
    /// Unlike the other properties, changes here are pushed into the view model by
    /// FitDetailsPropertyChangedCallback.
    /// </summary>
    public static readonly DependencyProperty FitDetailsProperty =
        DependencyProperty.Register("FitDetails", typeof(object), typeof(ErrorSetChartView),
            new PropertyMetadata(null, FitDetailsPropertyChangedCallback));

    public bool IsLocked {
        get => (bool) GetValue(IsLockedProperty);
        set => SetValue(IsLockedProperty, value);
    }

    /// <summary>
    /// When true, the Delete shortcut does nothing; deselecting and zooming still work.
    /// </summary>
    public static readonly DependencyProperty IsLockedProperty =
        DependencyProperty.Register("IsLocked", typeof(bool), typeof(ErrorSetChartView), new PropertyMetadata(false));

    /// <summary>
    /// Null means interaction is disabled, because DisableInteraction tests this field. It is
    /// assigned only by SetChartAndZoomBehavior.
    /// </summary>
    private ChartPanAndZoomBehavior _chartAndZoomBehavior;

    public ErrorSetChartView() {
        InitializeComponent();
    }

    /// <summary>
    /// At 96 DPI one device-independent unit is one pixel, so width and height are pixel sizes of
    /// the output image.
    /// </summary>
    public void SaveAsImage(string filePath, string imageType, int width, int height) {
        var rtb = new RenderTargetBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
        rtb.Render(this);

        BitmapEncoder encoder;
        // The match is exact and case-sensitive, so "jpg" or any other value produces a PNG.
        if (imageType == "JPG") {
            encoder = new JpegBitmapEncoder();
        } else if (imageType == "GIF") {
            encoder = new GifBitmapEncoder();
        } else {
            encoder = new PngBitmapEncoder();
        }

        encoder.Frames.Add(BitmapFrame.Create(rtb));
        // FileMode.Create overwrites an existing file at filePath.
        using var stream = new FileStream(filePath, FileMode.Create);
        encoder.Save(stream);
    }

    public void ConfigureViewForReporting(double fontSize = 12) {
        // When the behavior was never set, the field is null and nothing is removed.
        if (ErrorSetCartesianChart.Behaviors.Contains(_chartAndZoomBehavior)) {
            ErrorSetCartesianChart.Behaviors.Remove(_chartAndZoomBehavior);
        }

        var KEY_REPORTING_FOREGROUND_BRUSH = "ReportingForegroundBrush";
        var KEY_REPORTING_BACKGROUND_BRUSH = "ReportingBackgroundBrush";

        // Both resources must resolve to SolidColorBrush instances; the foreground brush is
        // dereferenced just below.
        var foregroundReportingBrush =
            (SolidColorBrush) Application.Current.TryFindResource(KEY_REPORTING_FOREGROUND_BRUSH);
        var backgroundReportingBrush =
            (SolidColorBrush) Application.Current.TryFindResource(KEY_REPORTING_BACKGROUND_BRUSH);


        var lineSetter = new Style(typeof(Line));
        var fColor = foregroundReportingBrush.Color;
        // Grid lines use the foreground colour at alpha 204 of 255, roughly 80 percent opaque.
        fColor.A = 80 + 124;
        lineSetter.Setters.Add(new Setter(Line.StrokeProperty, new SolidColorBrush(fColor)));

        ChartTitleHeader.Foreground = foregroundReportingBrush;

        HorizontalAxisTextBox.Foreground = foregroundReportingBrush;
        VerticalAxisTextBox.Foreground = foregroundReportingBrush;

        // One shared style sets label colour and size on both axes, matching the axis title font
        // size.
        var style = new Style(typeof(TextBlock));
        style.Setters.Add(new Setter(TextBlock.ForegroundProperty, foregroundReportingBrush));
        style.Setters.Add(new Setter(TextBlock.FontSizeProperty, fontSize));

        horAxis.LabelStyle = style;
        HorizontalAxisTextBox.FontSize = fontSize;

        verAxis.LabelStyle = style;
        VerticalAxisTextBox.FontSize = fontSize;

        ZeroAxis.Foreground = foregroundReportingBrush;

        ErrorSetCartesianChart.Grid.MajorXLineStyle = lineSetter;
        ErrorSetCartesianChart.Grid.MajorYLineStyle = lineSetter;

        ErrorSetCartesianChart.Background = backgroundReportingBrush;
    }

    /// <summary>
    /// Null when the DataContext does not implement IDriveDialog.
    /// </summary>
    public IDriveDialog Driver => DataContext as IDriveDialog;

    /// <summary>
    /// Assumes the chart's DataContext is an ErrorSetChartViewModel; otherwise vm is null and the
    /// call throws.
    /// </summary>
    private void DeselectAll() {
        var vm = ErrorSetCartesianChart.DataContext as ErrorSetChartViewModel;
        vm.DeselectAll();
    }

    /// <summary>
    /// Scales both zoom factors by 8 percent per step, so 1.0 becomes 1.08 in or 0.92 out. The
    /// steps are not exact inverses: one out then one in gives 0.9936. Zooming applies only while
    /// the mouse is over the view.
    /// </summary>
    private void ZoomChart(bool zoomIn) {
        if (!IsMouseOver)
            return;

        var currentZoom = ErrorSetCartesianChart.Zoom.Width;
        var currentZoomHeight = ErrorSetCartesianChart.Zoom.Height;

        double zoomFactor;
        double zoomFactorHeight;
        if (zoomIn) {
            zoomFactor = currentZoom + 0.08 * currentZoom;
            zoomFactorHeight = currentZoomHeight + 0.08 * currentZoomHeight;
        } else {
            zoomFactor = currentZoom - 0.08 * currentZoom;
            zoomFactorHeight = currentZoomHeight - 0.08 * currentZoomHeight;
        }

        var newZoom = new Size(zoomFactor, zoomFactorHeight);
        // Plot size without margins, times the current zoom, gives the size of the zoomed content.
        var actualWidth = (ErrorSetCartesianChart.ActualWidth - ErrorSetCartesianChart.Margin.Left -
                           ErrorSetCartesianChart.Margin.Right) * ErrorSetCartesianChart.Zoom.Width;
        var actualHeight = (ErrorSetCartesianChart.ActualHeight - ErrorSetCartesianChart.Margin.Top -
                            ErrorSetCartesianChart.Margin.Bottom) * ErrorSetCartesianChart.Zoom.Height;
        var mousePos = Mouse.GetPosition(ErrorSetCartesianChart);
        // Fraction of the content under the cursor, for example (250 − 0) / 500 = 0.5 at zoom 1
        // with no pan.
        var relativeX = (mousePos.X - ErrorSetCartesianChart.PanOffset.X) / actualWidth;
        var relativeY = (mousePos.Y - ErrorSetCartesianChart.PanOffset.Y) / actualHeight;

        ErrorSetCartesianChart.Zoom = newZoom;

        var newActualWidth = (ErrorSetCartesianChart.ActualWidth - ErrorSetCartesianChart.Margin.Left -
                              ErrorSetCartesianChart.Margin.Right) * newZoom.Width;
        var newActualHeight = (ErrorSetCartesianChart.ActualHeight - ErrorSetCartesianChart.Margin.Top -
                               ErrorSetCartesianChart.Margin.Bottom) * newZoom.Height;
        // Pans so that the same fraction stays under the cursor. Continuing the example, new width
        // 540 gives 0.5 × 540 − 250 = 20, so PanOffset.X becomes −20 and −20 + 270 = 250 keeps the
        // point at the cursor.
        var newPanOffsetX = relativeX * newActualWidth - mousePos.X;
        var newPanOffsetY = relativeY * newActualHeight - mousePos.Y;

        ErrorSetCartesianChart.PanOffset = new Point(-newPanOffsetX, -newPanOffsetY);
    }

    private async void RemoveSelectedPointsFromErrorSet() {
        if (IsLocked)
            return;

        var vm = ErrorSetCartesianChart.DataContext as ErrorSetChartViewModel;
        // Deselection waits until the deletion has finished.
        await vm.DeleteSelectedPoints();
        DeselectAll();
    }

    private void ErrorSetCartesianChart_OnLoaded(object sender, RoutedEventArgs e) {
        // Shortcuts are registered only when SetChartAndZoomBehavior ran before Loaded and the
        // window implements IGarsaliaWindow.
        if (DisableInteraction) return;

        if (Window.GetWindow(this) is not IGarsaliaWindow window)
            return;

        window.WindowShortcuts.Push(RemoveSelectedPointsFromErrorSet, Key.Delete, ModifierKeys.None);
        window.WindowShortcuts.Push(DeselectAll, Key.A, ModifierKeys.Control | ModifierKeys.Shift);

        // Both the main-keyboard and numeric-keypad plus and minus keys zoom with Ctrl.
        window.WindowShortcuts.Push(() => ZoomChart(true), Key.OemPlus, ModifierKeys.Control);
        window.WindowShortcuts.Push(() => ZoomChart(true), Key.Add, ModifierKeys.Control);
        window.WindowShortcuts.Push(() => ZoomChart(false), Key.OemMinus, ModifierKeys.Control);
        window.WindowShortcuts.Push(() => ZoomChart(false), Key.Subtract, ModifierKeys.Control);
    }

    public object FitDetails {
        get => GetValue(FitDetailsProperty);
        set => SetValue(FitDetailsProperty, value);
    }

    private static void FitDetailsPropertyChangedCallback(DependencyObject dependencyObject,
        DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) {
        var view = dependencyObject as ErrorSetChartView;
        // The value is forwarded only if the DataContext is already an ErrorSetChartViewModel at
        // change time; a value that is not IFitDetailsBindable is passed as null.
        if (view?.DataContext is ErrorSetChartViewModel vm) {
            vm.FacadeHolder = dependencyPropertyChangedEventArgs.NewValue as IFitDetailsBindable;
        }
    }

    public void SetChartAndZoomBehavior() {
        // Repeated calls are ignored, so the behavior is added to the chart once.
        if (_chartAndZoomBehavior != null)
            return;

        _chartAndZoomBehavior = GetChartAndZoomBehavior();
        ErrorSetCartesianChart.Behaviors.Add(_chartAndZoomBehavior);
    }

    private static ChartPanAndZoomBehavior GetChartAndZoomBehavior() {
        // The mouse wheel and drag gestures zoom, and both axes can pan and zoom.
        var behavior = new ChartPanAndZoomBehavior {
            PanMode = ChartPanZoomMode.Both,
            ZoomMode = ChartPanZoomMode.Both,
            DragMode = ChartDragMode.Zoom,
            MouseWheelMode = ChartMouseWheelMode.Zoom,
            DragToZoomThreshold = 25
        };

        // Drag-zoom needs the left button with either Ctrl key held.
        var dragToZoomKeyCombination1 = new ChartKeyCombination();
        dragToZoomKeyCombination1.Keys.Add(System.Windows.Input.Key.LeftCtrl);
        dragToZoomKeyCombination1.MouseButtons.Add(MouseButton.Left);
        behavior.DragToZoomKeyCombinations.Add(dragToZoomKeyCombination1);

        var dragToZoomKeyCombination2 = new ChartKeyCombination();
        dragToZoomKeyCombination2.Keys.Add(System.Windows.Input.Key.RightCtrl);
        dragToZoomKeyCombination2.MouseButtons.Add(MouseButton.Left);
        behavior.DragToZoomKeyCombinations.Add(dragToZoomKeyCombination2);

        // Panning uses the middle button alone, or the right button with either Shift key.
        var dragToPanKeyCombination1 = new ChartKeyCombination();
        dragToPanKeyCombination1.MouseButtons.Add(MouseButton.Middle);
        behavior.DragToPanKeyCombinations.Add(dragToPanKeyCombination1);

        var dragToPanKeyCombination2 = new ChartKeyCombination();
        dragToPanKeyCombination2.Keys.Add(System.Windows.Input.Key.LeftShift);
        dragToPanKeyCombination2.MouseButtons.Add(MouseButton.Right);
        behavior.DragToPanKeyCombinations.Add(dragToPanKeyCombination2);

        var dragToPanKeyCombination3 = new ChartKeyCombination();
        dragToPanKeyCombination3.Keys.Add(System.Windows.Input.Key.RightShift);
        dragToPanKeyCombination3.MouseButtons.Add(MouseButton.Right);
        behavior.DragToPanKeyCombinations.Add(dragToPanKeyCombination3);

        return behavior;
    }

    private bool DisableInteraction => _chartAndZoomBehavior == null;

    /// <summary>
    /// Defaults to false, like ShowErrorPoints and IsLocked.
    /// </summary>
    public bool ShowChartTitle {
        get => (bool) GetValue(ShowChartTitleProperty);
        set => SetValue(ShowChartTitleProperty, value);
    }

    public static readonly DependencyProperty ShowChartTitleProperty =
        DependencyProperty.Register("ShowChartTitle", typeof(bool), typeof(ErrorSetChartView),
            new PropertyMetadata(false));
}
