/*
 * Tools view code-behind exported for composition; it loads its XAML and maps the IView
 * DataContext straight onto the control's own DataContext.
 */
namespace UI.Navigation.Wpf.Views.Tree;

using System.Composition;
using System.Windows.Controls;
using CommonServiceLocator;
using Interfaces.UI;

[Export]
public partial class ToolsView : UserControl, IView {

  [ImportingConstructor]
  public ToolsView(IServiceLocator cont) {
    this.InitializeComponent();
  }

  object IView.DataContext {
    get { return this.DataContext; }
    set { this.DataContext = value; }
  }
}
