/*
 * Code-behind for a dialog window that, once loaded, positions itself under the mouse cursor. Each
 * caliper-type checked handler writes its type onto the view model's feature toy and then
 * refreshes the feature toy view model's processor.
 */
namespace UI.Navigation.Wpf.Views.Dialog;

using System.Composition;
using System.Windows;
using BusinessLogic.ViewModels;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using WpfCore;
using WpfCore.WindowSupport;

[Export]
public partial class AddCaliperView : GarsaliaWindow {
  public AddCaliperView() {
    this.InitializeComponent();
  }

  /// <summary>
  /// A direct cast, so this throws if DataContext is some other type and is null only when
  /// DataContext is null.
  /// </summary>
  private AddCaliperViewModel? ViewModel => (AddCaliperViewModel)this.DataContext;

  private void AddCaliperView_OnLoaded(object sender, RoutedEventArgs e) {
    this.PositionWindowUnderCursor(new Point(0, 20));
  }

  private void Straight_OnChecked(object sender, RoutedEventArgs e) {
    this.SetCaliperType(CaliperType.Straight);
  }

  private void Offset_OnChecked(object sender, RoutedEventArgs e) {
    this.SetCaliperType(CaliperType.Offset);
  }

  private void Free_OnChecked(object sender, RoutedEventArgs e) {
    this.SetCaliperType(CaliperType.Free);
  }

  private void SetCaliperType(CaliperType caliperType) {
    // Does nothing while there is no view model or no feature toy view model, for example before
    // DataContext is set.
    if (this.ViewModel?.CaliperFeatureToyViewModel != null) {
      this.ViewModel.CaliperFeatureToy.CaliperType = caliperType;
      this.ViewModel.CaliperFeatureToyViewModel.ProcessorRefresh();
    }
  }
}
