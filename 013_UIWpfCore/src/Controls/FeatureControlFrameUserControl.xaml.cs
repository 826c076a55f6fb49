/*
 * Displays a FeatureControlFrame value. Setting the FeatureControlFrame property runs the change
 * callback, which builds the visual content through the converter helper and sizes the
 * ControlFrame element for one or two tiers.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.Helpers;
using UI.WpfCore.Converters;

namespace UI.WpfCore.Controls;

public partial class FeatureControlFrameUserControl : UserControl
{
    public FeatureControlFrameUserControl()
    {
        InitializeComponent();
    }

    public static readonly DependencyProperty FeatureControlFrameProperty = DependencyProperty.Register(
        "FeatureControlFrame", typeof(FeatureControlFrame), typeof(FeatureControlFrameUserControl), new PropertyMetadata(null, PropertyChangedCallback));

    /// <summary>
    /// Acts only when the new value is a frame, so assigning null leaves the previous content and
    /// height in place.
    /// </summary>
    private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is FeatureControlFrameUserControl uc &&
            e.NewValue is FeatureControlFrame frame)
        {
            // Skips rebuilding the content when the old and new values are the same instance.
            if (e.OldValue is FeatureControlFrame oldFcf &&
                ReferenceEquals(oldFcf, frame))
                return;

            uc.ControlFrame.Content = CheckToyToFCFViewboxConverter.GetFeatureControlFrameVbox(frame, foregroundResource: "PrimaryForegroundBrush");
            // Depending on the framing mode, adjust the height of the control to accommodate
            // everything.
            if (frame.TwoTiered)
                uc.ControlFrame.Height = 70; // Hardcoded values from the old ImpromptuDimensions
            else
                uc.ControlFrame.Height = 35;
        }
    }

    /// <summary>
    /// Setter goes through SetValue, so the change callback above runs on each new value.
    /// </summary>
    public FeatureControlFrame FeatureControlFrame
    {
        get => (FeatureControlFrame)GetValue(FeatureControlFrameProperty);
        set => SetValue(FeatureControlFrameProperty, value);
    }
}
