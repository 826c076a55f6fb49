/*
 * Exportable dialog window that builds its markup content in the constructor and, when its load
 * handler runs, moves itself under the mouse cursor using the parameterless placement call.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using UI.WpfCore;
using UI.WpfCore.WindowSupport;
using UI.BusinessLogic.ViewModels;

namespace UI.Navigation.Wpf.Views.Dialog
{
    [Export]
    public partial class InstrumentActionView : GarsaliaWindow
    {
        public InstrumentActionView()
            : base(null)
        {
            InitializeComponent();
        }

        private void InstrumentActionView_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.PositionWindowUnderCursor();
        }
    }
}
