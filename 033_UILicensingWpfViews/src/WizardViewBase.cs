/*
 * Base for wizard steps that exposes the DataContext as a titled view model, or null otherwise.
 */
using System.Windows;
using UI.WpfCore.Base;

namespace UI.Licensing.Wpf.Views
{
    internal abstract class WizardViewBase : GarsaliaViewBase, IViewWithTitle
    {
        public IViewModelWithTitle ViewModel => DataContext as IViewModelWithTitle;
    }
}
