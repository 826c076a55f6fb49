/*
 * Slim callout view that passes its view model and graphics pane to CalloutViewBase, which handles
 * placement and dragging, and then loads its markup.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Graphics;

namespace UI.WpfCore.Views;

public partial class CalloutSlimView : CalloutViewBase
{
    public CalloutSlimView (CalloutToyViewModelBase vm, IGraphicsPaneViewModel paneVm) : base(vm, paneVm)
    {
        InitializeComponent();
    }
}
