/*
 * Alignment ribbon code-behind, exported as one shared instance that only loads its XAML.
 */
namespace UI.Navigation.Wpf.Views.Ribbon;

using System.Composition;
using WpfCore.Base;

[Export, Shared]
public partial class AlignmentRibbonView : GarsaliaViewBase {
  public AlignmentRibbonView() {
    this.InitializeComponent();
  }
}
