/*
 * Exportable password dialog that focuses the password box once loaded and copies the typed
 * password into its view model on every change.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class PasswordAuthenticateView : GarsaliaWindow
    {
        public PasswordAuthenticateView()
            : base(null)
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Focus is set on Loaded rather than in the constructor, once the box is part of the
            // shown window.
            this.Pwd.Focus();
        }

        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password is not a dependency property and cannot be data-bound, so it is
            // pushed by hand; with any other DataContext the change is dropped.
            if (DataContext is PasswordAuthenticateViewModel vm)
            {
                vm.Password = Pwd.Password;
            }
        }
    }
}
