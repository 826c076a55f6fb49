/*
 * Leader line view that takes the given toy view model as its data context. It binds Canvas.ZIndex
 * two-way to the view model's ZIndex, so a change in stacking order on either side updates the
 * other.
 */
using System.Windows.Controls;
using System.Windows.Data;
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.Reporting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DrawingLeaderLineView.xaml
    /// </summary>
    public partial class DrawingLeaderLineView : UserControl
    {
        public DrawingLeaderLineView(DrawingItemBaseToyViewModel toyVm)
        {
            InitializeComponent();
            DataContext = toyVm;
            Binding b = new Binding("ZIndex");
            b.Source = toyVm;
            b.Mode = BindingMode.TwoWay;
            this.SetBinding(Canvas.ZIndexProperty, b);
        }
    }
}
