/*
 * Code-behind for a dockable cross-section view that hosts a graphics view and a callout overlay.
 * When its data context changes, it refreshes both children's DataContext bindings. On each resize
 * it computes the screen region allowed for auto-arranged labels and passes it to the graphics
 * view's view model. Dispose releases both children.
 */
using System.Windows.Controls;
using System.Windows;
using CommonServiceLocator;
using GARSALIA.Core;
using System.Composition;
using UI.WpfCore.Controls;
using UI.WpfCore.Views;
using UI.Graphics3D.Views;
using UI.BusinessLogic;
using UI.Graphics3D.ViewModels;
using UI.Interfaces.Graphics;
using UI.Data.Data;
using UI.Injection;
using UI.Interfaces;
using System.Linq;


namespace UI.Graphics3D.Wpf.Views
{
    [Export]
    public partial class CrossSectionView : DockableViewBase, IViewWithGraphics, UI.Interfaces.UI.IView
    {
        public CrossSectionView() : base()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This re-reads the bound DataContext into each child at once. Each child must carry a
            // DataContext binding in markup, since GetBindingExpression yields null otherwise.
            CalloutOverlayView.GetBindingExpression(DataContextProperty).UpdateTarget();
            GraphicsView.GetBindingExpression(DataContextProperty).UpdateTarget();
        }

        public void Dispose()
        {
            GraphicsView?.Dispose();
            CalloutOverlayView?.Dispose();
        }

        /// <summary>
        /// Throws InvalidCastException if the DataContext is not a CrossSectionViewModel.
        /// </summary>
        public IGraphicsPaneViewModel GetGraphicsPaneViewModel => ((CrossSectionViewModel)DataContext).GraphicsPaneViewModel;


        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateLabelLayoutRegion();
        }

        private void UpdateLabelLayoutRegion()
        {
            // Layout is skipped until both dimensions are finite numbers.
            if (ActualWidth.IsNaNOrInfinity() || ActualHeight.IsNaNOrInfinity())
            {
                return;
            }

            // these constants were established from empirical experimentation with empty tofs.
            double vertMargin = 36.0;
            double horizMargin = 20.0;

            NRectangle enclosingRect = new NRectangle();
            // At 800x600 with a 50-wide color bar, the region runs from (36,0) to (750,580).
            enclosingRect.SetCorners(new NVector2D(vertMargin, 0), new NVector2D(ActualWidth - ColorBarView.ActualWidth, ActualHeight-horizMargin)); // an imposing margin around the edges of the pane
            IGraphicsPaneViewModel viewModel = GraphicsView.DataContext as IGraphicsPaneViewModel;
            // The region is skipped if the graphics view's context is not an
            // IGraphicsPaneViewModel.
            viewModel?.SetAutoArrangeRegion(enclosingRect);
        }
    }
}
