/*
 * Password dialog exported through System.Composition, which focuses the password box on load and
 * copies each password edit into UnprotectProjectViewModel.CurrentPassword.
 */
using System.Composition;
using System.Windows;
using UI.BusinessLogic.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog;

/// <summary>
/// Interaction logic for UnprotectProjectView.xaml
/// </summary>
[Export]
public partial class UnprotectProjectView : GarsaliaWindow
{
    public UnprotectProjectView()
        : base(null)
    {
        InitializeComponent();

        // Focus is deferred to Loaded, because a WPF element cannot take focus before it is
        // loaded.
        this.Loaded += OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        CurPwd.Focus();
    }

    /// <summary>
    /// PasswordBox.Password is not a dependency property and cannot be bound, so it is copied by
    /// hand; edits are dropped when the DataContext is another type.
    /// </summary>
    private void PasswordBox_OnCurrentPasswordChanged(object sender, RoutedEventArgs e)
    {
        if (DataContext is UnprotectProjectViewModel vm)
        {
            vm.CurrentPassword = CurPwd.Password;
        }
    }
}
