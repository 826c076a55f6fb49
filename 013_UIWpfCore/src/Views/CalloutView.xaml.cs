/*
 * Full callout view that passes its view model and pane to CalloutViewBase for placement and
 * dragging, and then loads its markup.
 */
using System.Windows;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Graphics;

namespace UI.WpfCore.Views;

public partial class CalloutView : CalloutViewBase
{
    public CalloutView (CalloutToyViewModelBase vm, IGraphicsPaneViewModel paneVm) : base(vm, paneVm)
    {
        InitializeComponent();
    }
}
