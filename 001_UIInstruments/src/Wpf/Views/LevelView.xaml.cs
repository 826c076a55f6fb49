/*
 * Dockable view whose explicit IView.DataContext forwards to the element's WPF DataContext, so
 * setting it through the interface changes the binding source.
 */
using System.CodeDom.Compiler;
using System.Composition;
using System.Windows.Controls;
using UI.Interfaces.UI;
using UI.WpfCore.Views;

namespace UI.Instruments.Wpf.Views
{
	/// <summary>
	/// Interaction logic for LevelView.xaml
	/// </summary>
	[Export]
	public partial class LevelView : DockableViewBase, IView
	{
		public LevelView()
		{
			InitializeComponent();
		}

		object IView.DataContext { get => base.DataContext; set => base.DataContext = value; }
	}
}
