/*
 * Shared, exported instrument ribbon code-behind. One handler swallows mouse events, and another
 * refreshes the recent instruments view and hides the default header when that view is empty.
 */
namespace UI.Navigation.Wpf.Views.Ribbon;

using System.Composition;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WpfCore.Base;

[Export, Shared]
public partial class InstrumentRibbonView : GarsaliaViewBase {
  [ImportingConstructor]
  public InstrumentRibbonView() {
    this.InitializeComponent();
  }

  private void IgnoreClick(object sender, MouseEventArgs e) {
    e.Handled = true;
  }

  private void RefreshRecentInstruments(object sender, RoutedEventArgs e) {
    var view = (ICollectionView)this.RecentInstrumentsCollection.Collection;
    view.Refresh();
    // Refresh runs first so that IsEmpty reflects the current contents of the view.
    this.DefaultHeader.Visibility = view.IsEmpty ? Visibility.Collapsed : Visibility.Visible;
  }
}
