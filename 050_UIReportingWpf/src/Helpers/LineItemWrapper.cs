/*
 * Presents a two-point annotation as a drawing item whose end points follow the annotation view
 * model through one-way bindings. The four point values are dependency properties that also raise
 * this class's own PropertyChanged event when they change. AdjustBoundingBoxForPoints refits the
 * wrapper on its canvas so its top-left corner sits at the smallest point coordinates and its size
 * spans the points.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.WpfCore.CoreLogic;

namespace UI.Reporting.Wpf.Helpers;

public class LineItemWrapper : DrawingItemWrapper, INotifyPropertyChanged
{
    public LineItemWrapper(DrawingAnnotationToyViewModel toyVm) : base(toyVm, AdornerType.ResizeAndRotate, false)
    {
        // The base is built with resize-and-rotate handles, and is then switched to two-point
        // handles here.
        AdornerType = AdornerType.TwoPoints;
        // Uses the LineItemStyle resource when one is found; otherwise Style becomes null.
        Style = TryFindResource("LineItemStyle") as Style;

        // The point bindings read from the annotation view model through its ITwoPointViewModel
        // interface.
        var tpViewModel = toyVm.AnnotationVm as ITwoPointViewModel;
        SetBinding(X1Property, new Binding
        {
            Source = tpViewModel,
            Path = new PropertyPath(nameof(tpViewModel.X1)),
            Mode = BindingMode.OneWay
        });
        SetBinding(Y1Property, new Binding
        {
            Source = tpViewModel,
            Path = new PropertyPath(nameof(tpViewModel.Y1)),
            Mode = BindingMode.OneWay
        });
        SetBinding(X2Property, new Binding
        {
            Source = tpViewModel,
            Path = new PropertyPath(nameof(tpViewModel.X2)),
            Mode = BindingMode.OneWay
        });
        SetBinding(Y2Property, new Binding
        {
            Source = tpViewModel,
            Path = new PropertyPath(nameof(tpViewModel.Y2)),
            Mode = BindingMode.OneWay
        });
    }

    public double X1
    {
        get => (double)GetValue(X1Property);
        set
        {
            SetValue(X1Property, value);
            RaisePropertyChanged();
        }
    }

    public double Y1
    {
        get => (double)GetValue(Y1Property);
        set
        {
            SetValue(Y1Property, value);
            RaisePropertyChanged();
        }
    }

    public double X2
    {
        get => (double)GetValue(X2Property);
        set
        {
            SetValue(X2Property, value);
            RaisePropertyChanged();
        }
    }

    public double Y2
    {
        get => (double)GetValue(Y2Property);
        set
        {
            SetValue(Y2Property, value);
            RaisePropertyChanged();
        }
    }

    /// <summary>
    /// Hides the inherited PropertyChanged member, so RaisePropertyChanged notifies only handlers
    /// attached through this class.
    /// </summary>
    public new event PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Each point's change callback raises PropertyChanged, so changes arriving from bindings or
    /// SetCurrentValue are reported, not only those made through the property setters.
    /// </summary>
    public static readonly DependencyProperty X1Property = DependencyProperty.Register("X1Property", typeof(double),
        typeof(LineItemWrapper), new PropertyMetadata(0d,
            (o, args) => ((LineItemWrapper)o).RaisePropertyChanged(nameof(X1))));

    public static readonly DependencyProperty Y1Property = DependencyProperty.Register("Y1Property", typeof(double),
        typeof(LineItemWrapper), new PropertyMetadata(0d,
            (o, args) => ((LineItemWrapper)o).RaisePropertyChanged(nameof(Y1))));

    public static readonly DependencyProperty X2Property = DependencyProperty.Register("X2Property", typeof(double),
        typeof(LineItemWrapper), new PropertyMetadata(0d,
            (o, args) => ((LineItemWrapper)o).RaisePropertyChanged(nameof(X2))));

    public static readonly DependencyProperty Y2Property = DependencyProperty.Register("Y2Property", typeof(double),
        typeof(LineItemWrapper), new PropertyMetadata(0d,
            (o, args) => ((LineItemWrapper)o).RaisePropertyChanged(nameof(Y2))));

    public void AdjustBoundingBoxForPoints()
    {
        var rootCanvas = this.FindAncestor<Canvas>();
        // The wrapper's current canvas position, used to measure how far the anchor moves.
        var anchor = new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
        var xMin = Math.Min(X1, X2);
        var yMin = Math.Min(Y1, Y2);
        // Maps the smallest point coordinates from the wrapper's space into the root canvas. For
        // example, without rotation or scale, Left 100 with X1 20 and X2 60 gives lineAnchor.X
        // 120.
        var lineAnchor = TranslatePoint(new Point(xMin, yMin), rootCanvas);

        Canvas.SetLeft(this, lineAnchor.X);
        Canvas.SetTop(this, lineAnchor.Y);

        // Shifts the points back by the distance the wrapper moved, so they keep their canvas
        // positions; in the example, X1 becomes 0 and X2 becomes 40. SetCurrentValue leaves the
        // one-way bindings in place.
        SetCurrentValue(X1Property, X1 - (lineAnchor.X - anchor.X));
        SetCurrentValue(X2Property, X2 - (lineAnchor.X - anchor.X));
        SetCurrentValue(Y1Property, Y1 - (lineAnchor.Y - anchor.Y));
        SetCurrentValue(Y2Property, Y2 - (lineAnchor.Y - anchor.Y));

        // Width and height become the span between the points, which is 40 wide in the example.
        Width = Math.Abs(X1 - X2);
        Height = Math.Abs(Y1 - Y2);
    }

    public virtual void RaisePropertyChanged([CallerMemberName] string name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
