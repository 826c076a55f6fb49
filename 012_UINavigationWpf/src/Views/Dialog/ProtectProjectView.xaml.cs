/*
 * Exportable dialog with a password box and a confirmation box that focuses the first box once
 * loaded and copies each box's text into matching ProtectProjectViewModel properties on every
 * change.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels;
using UI.WpfCore.WindowSupport;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class ProtectProjectView : GarsaliaWindow
    {
        public ProtectProjectView()
            : base(null)
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.Pwd.Focus();
        }

        /// <summary>
        /// PasswordBox.Password cannot be data-bound, so every change is copied by hand; with any
        /// other DataContext it is ignored.
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ProtectProjectViewModel vm)
            {
                vm.Password = Pwd.Password;
            }
        }
        /// <summary>
        /// This handler does the same for the Confirm box, filling ConfirmPassword instead of
        /// Password.
        /// </summary>
        private void PasswordBox_OnConfirmPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is ProtectProjectViewModel vm)
            {
                vm.ConfirmPassword = Confirm.Password;
            }
        }
    }
}
