/*
 * CAD ribbon code-behind, exported as one shared instance loading its XAML.
 */
namespace UI.Navigation.Wpf.Views.Ribbon;

using System.Composition;
using WpfCore.Base;

[Export, Shared]
public partial class CadRibbonView : GarsaliaViewBase {
  public CadRibbonView() {
    this.InitializeComponent();
  }
}
