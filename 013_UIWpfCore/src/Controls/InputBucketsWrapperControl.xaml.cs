/*
 * Declares four dependency properties with CLR wrappers so their values can be set or bound from
 * markup: three bools that default to false and one DataTemplate. None registers a change
 * callback, so this code-behind never reacts to their values itself.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WpfCore.Controls;

/// <summary>
/// Interaction logic for InputBucketsWrapperControl.xaml
/// </summary>
public partial class InputBucketsWrapperControl : UserControl
{
    /// <summary>
    /// Default is false, so the control starts with ShowXYZ off until a value is set.
    /// </summary>
    public static readonly DependencyProperty ShowXYZProperty = DependencyProperty.Register(
        "ShowXYZ", typeof(bool), typeof(InputBucketsWrapperControl), new PropertyMetadata(false));

    public static readonly DependencyProperty HideLabelProperty = DependencyProperty.Register(
        "HideLabel", typeof(bool), typeof(InputBucketsWrapperControl), new PropertyMetadata(false));

    public static readonly DependencyProperty IComputableInputsProperty = DependencyProperty.Register(
        "IComputableInputs", typeof(bool), typeof(InputBucketsWrapperControl), new PropertyMetadata(false));

    /// <summary>
    /// No metadata is given, so the default value for this reference type is null.
    /// </summary>
    public static readonly DependencyProperty ButtonControlsTemplateProperty = DependencyProperty.Register(
        "ButtonControlsTemplate", typeof(DataTemplate), typeof(InputBucketsWrapperControl));

    public InputBucketsWrapperControl()
    {
        InitializeComponent();
    }

    public bool ShowXYZ
    {
        get => (bool)GetValue(ShowXYZProperty);
        set => SetValue(ShowXYZProperty, value);
    }

    public bool HideLabel
    {
        get => (bool)GetValue(HideLabelProperty);
        set => SetValue(HideLabelProperty, value);
    }

    /// <summary>
    /// The bool cast is safe because the registered default is false rather than null.
    /// </summary>
    public bool IComputableInputs
    {
        get => (bool)GetValue(IComputableInputsProperty);
        set => SetValue(IComputableInputsProperty, value);
    }

    /// <summary>
    /// Returns null until a template is assigned, so anything using it must handle null.
    /// </summary>
    public DataTemplate ButtonControlsTemplate
    {
        get => (DataTemplate)GetValue(ButtonControlsTemplateProperty);
        set => SetValue(ButtonControlsTemplateProperty, value);
    }
}
