/*
 * Code-behind for a features ribbon whose menu items act as split buttons. A left button refreshes
 * the data context's display properties and closes its submenu, while a right toggle button opens
 * or closes the submenu. The opening handler shuts any submenu that opens while its toggle is
 * unchecked, and the closing handler unchecks the toggle again. A focus handler keeps an up-down
 * slider in the cloud or mesh menu from losing keyboard focus to that menu's own left button.
 */
namespace UI.Navigation.Wpf.Views.Ribbon;

using System.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls;
using WpfCore.Base;
using WpfCore.Controls;
using WpfCore.CoreLogic;

/// <summary>
/// Interaction logic for FeaturesRibbonView.xaml
/// </summary>
[Export, Shared]
public partial class FeaturesRibbonView : GarsaliaViewBase {

  [ImportingConstructor]
  public FeaturesRibbonView() {
    this.InitializeComponent();
  }

  private void LeftButton_OnClick(object sender, RoutedEventArgs e) {
    MenuItem? item = (sender as FrameworkElement).FindAncestor<MenuItem>();

    if (item == null)
      return;

    this.RefreshDataContextDisplayProperties();
    item.IsSubmenuOpen = false;
  }

  private void MenuItem_OnSubmenuOpened(object sender, RoutedEventArgs e) {
    // When cont comes out true, the opening is marked handled and the submenu is shut again
    // straight away.
    bool? cont = (sender as FrameworkElement).FindChildByType<ToggleButton>()?.IsChecked?.Then(x => !x);
    if (cont == true) {
      e.Handled = true;
      if(sender is not MenuItem item) {
        return;
      }
      item.IsSubmenuOpen = false;
    }
  }

  private void RightButton_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
    ToggleButton toggleButton = (ToggleButton)sender;

    // The toggle's state is set by hand during the preview press, and that new state then drives
    // IsSubmenuOpen below.
    toggleButton.IsChecked = toggleButton.IsChecked?.Then(x => !x);

    MenuItem? item = (sender as FrameworkElement).FindAncestor<MenuItem>();
    if (item == null) {
      return;
    }
    // The null-forgiving Value throws if IsChecked is still null at this point.
    item.IsSubmenuOpen = toggleButton.IsChecked!.Value;
    this.RefreshDataContextDisplayProperties();
    e.Handled = true;
  }

  private void MenuItem_OnSubmenuClosed(object sender, RoutedEventArgs e) {
    // Ignores SubmenuClosed events bubbling up from nested items, so only this item's own closing
    // unchecks its toggle.
    if (e.OriginalSource != e.Source)
      return;

    (sender as FrameworkElement).FindChildByType<ToggleButton>()!.IsChecked = false;
  }

  private void UpDownSliderValue_OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
    // Cancelling the focus loss keeps the slider focused when focus moves to the left button of
    // the same menu.
    if (this.CloudMenu.IsKeyboardFocusWithin && this.CloudLeftButton.Equals(e.NewFocus)) {
      e.Handled = true;
      return;
    }

    if (this.MeshMenu.IsKeyboardFocusWithin && this.MeshLeftButton.Equals(e.NewFocus)) {
      e.Handled = true;
    }
  }
}
