/*
 * Dialog window exported through System.Composition; its code-behind only passes null to the base
 * window and loads the XAML.
 */
using System.Composition;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

/// <summary>
/// Interaction logic for SimulateMeasurementSettingsView.xaml
/// </summary>
[Export]
public partial class SimulateMeasurementSettingsView : GarsaliaWindow
{
    public SimulateMeasurementSettingsView()
        : base(null)
    {
        InitializeComponent();
    }
}
