/*
 * Instrument tray code-behind that handles clicks on instrument buttons. The clicked button
 * becomes the popup's anchor. A primary HUD instrument shows the shared primary HUD model in the
 * popup and opens the tray. Any other live instrument is made the active HUD. A toy without a live
 * instrument does nothing beyond moving the anchor.
 */
using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.UI;
using UI.Navigation.ViewModels.Tree;
using UI.WpfCore.Base;

namespace UI.Navigation.Wpf.Views.Tree;

/// <summary>
/// Interaction logic for InstrumentTrayView.xaml
/// </summary>
[Export]
public partial class InstrumentTrayView : UserControl, IView
{
    public InstrumentTrayView()
    {
        InitializeComponent();
    }

    private void Instrument_OnClick(object sender, RoutedEventArgs e)
    {
        var button = sender as FrameworkElement;
        if(button == null)
			return;
        // The anchor moves even when the click leads to nothing else.
        this.InstPopup.PlacementTarget = button;
		var toyViewModel = button.DataContext as InstrumentToyViewModel;
        if (toyViewModel != null)
        {
	        if (toyViewModel.LiveInstrument is { PrimaryHudModel: true })
	        {
		        // Clearing first makes the holder apply the model again even when the same object
		        // is already shown.
		        this.InstHolder.Content = null;
		        this.InstHolder.Content = toyViewModel.Facade.InstManager.PrimaryHudModel;
		        (this.DataContext as InstrumentTrayViewModel)?.InstrumentTrayOpen = true;
	        }
	        else if (toyViewModel.LiveInstrument != null)
	        {
		        toyViewModel.SetAsActiveHud.Execute(null);
	        }
        }
    }
}
