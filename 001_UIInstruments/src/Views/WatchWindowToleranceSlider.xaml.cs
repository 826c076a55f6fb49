/*
 * Declares the bindable inputs of a tolerance slider: the width and height available to it and the
 * tolerance pack to show. Only the markup is loaded; no behaviour is added in code.
 */
using System.ComponentModel;
using System.Windows;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.Instruments.Views;

public partial class WatchWindowToleranceSlider : System.Windows.Controls.UserControl
{
    /// <summary>
    /// Registered without metadata, so the default value is 0.0.
    /// </summary>
    public static readonly DependencyProperty ToleranceAvailableWidthProperty =
        DependencyProperty.Register(nameof(ToleranceAvailableWidth), typeof(double), typeof(WatchWindowToleranceSlider));

    [Bindable(true)]
    public double ToleranceAvailableWidth
    {
        get { return (double)GetValue(ToleranceAvailableWidthProperty); }
        set { SetValue(ToleranceAvailableWidthProperty, value); }
    }

    public static readonly DependencyProperty ToleranceAvailableHeightProperty =
        DependencyProperty.Register(nameof(ToleranceAvailableHeight), typeof(double), typeof(WatchWindowToleranceSlider));

    [Bindable(true)]
    public double ToleranceAvailableHeight
    {
        get { return (double)GetValue(ToleranceAvailableHeightProperty); }
        set { SetValue(ToleranceAvailableHeightProperty, value); }
    }

    /// <summary>
    /// Registered without metadata, so the default is null. No change callback is registered, so
    /// setting the property runs no code here.
    /// </summary>
    public static readonly DependencyProperty TolerancePakProperty =
        DependencyProperty.Register(nameof(TolerancePak), typeof(WWTolerancePack),
            typeof(WatchWindowToleranceSlider));

    [Bindable(true)]
    public WWTolerancePack TolerancePak
    {
        get { return (WWTolerancePack)GetValue(TolerancePakProperty); }
        set { SetValue(TolerancePakProperty, value); }
    }

    public WatchWindowToleranceSlider()
    {
        InitializeComponent();
    }
}
