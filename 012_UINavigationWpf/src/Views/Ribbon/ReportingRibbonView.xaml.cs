/*
 * Reporting ribbon code-behind, exported as one shared instance whose importing constructor only
 * loads its XAML.
 */
namespace UI.Navigation.Wpf.Views.Ribbon;

using System.Composition;
using WpfCore.Base;

[Export, Shared]
public partial class ReportingRibbonView : GarsaliaViewBase {
  [ImportingConstructor]
  public ReportingRibbonView() {
    this.InitializeComponent();
  }
}
