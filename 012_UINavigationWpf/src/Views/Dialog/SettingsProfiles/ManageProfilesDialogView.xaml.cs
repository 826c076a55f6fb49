/*
 * Dialog window exported through System.Composition; its load handler sets ForwardHotkeys to true
 * and then calls PositionWindowUnderCursor with default arguments.
 */
using System.Composition;
using System.Windows;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog.SettingsProfiles;

/// <summary>
/// Interaction logic for ManageProfilesDialogView.xaml
/// </summary>
[Export]
public partial class ManageProfilesDialogView : GarsaliaWindow
{
    public ManageProfilesDialogView()
        : base(null)
    {
        this.InitializeComponent();
    }

    private void ManageProfilesDialogView_OnLoaded(object sender, RoutedEventArgs e)
    {
        ForwardHotkeys = true;
        this.PositionWindowUnderCursor();
    }
}
