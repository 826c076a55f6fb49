/*
 * Hosts the main 3D graphics pane and its toast overlay, and rebuilds the pane's scene whenever
 * the pane is created or the SPC context changes. Each rebuild swaps the object filter to the
 * current context's toys and carries visible color bars over to the matching objects in the new
 * context. It then replaces the main-graphics callouts.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.GraphicsPanes;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Data.Data;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.UI;
using UI.Settings; using System.Drawing;
using UI.Settings.Base;

namespace UI.Graphics3D.ViewModels
{
    public class MainGraphicsViewModel : PaneViewModelBase, IMainGraphicsViewModel
    {
        public IGraphicsPaneViewModel GraphicsPaneViewModel { get; }
        public IToastOverlayViewModel ToastOverlayViewModel { get; }
        public ICanTakeScreenshots ViewForScreenshots { get; set; }
        public MainGraphicsViewModel(IFacade facade) : base(facade)
        {
            // Unlike ReusableGraphicsPaneViewModel, which passes filteredPane true, this pane is
            // unfiltered and uses the main graphic settings.
            GraphicsPaneViewModel = new GraphicsPaneViewModel(facade, filteredPane: false, GraphicViewRole.MainGraphics, facade.MainGraphicSettings);
            GraphicsPaneViewModel.AddOnPaneCreatedAction(InitializeGraphicsAndOverlyForNewContext);
            ToastOverlayViewModel = new ToastOverlayViewModel();

            facade.SPCManager.SPCContextChanged += SPCContextChanged;
        }


        public void InitializeGraphicsAndOverlyForNewContext()
        {
            var allToyVms = Facade.DataNode.GetWrappedDescendantToyViewModels();
            // Callouts are kept out of the object filter; they are added to the graphic settings
            // at the end instead.
            var pathHighlightVms = allToyVms.Where(vm => !(vm is CalloutToyViewModelBase)).ToList();

            var existingFilter = GraphicsPaneViewModel.GraphicsPane.GetObjectFilter();
            // After this, existingFilter holds only the objects leaving the scene, which are
            // removed while the current ones are added.
            existingFilter.ExceptWith(pathHighlightVms);
            GraphicsPaneViewModel.GraphicsPane.RemoveFromObjectFilter(existingFilter);
            GraphicsPaneViewModel.GraphicsPane.AddToObjectFilter(pathHighlightVms);
            GraphicsPaneViewModel.ColorBarOverlay.InitializeMenuAndColorBars(pathHighlightVms.OfType<IProvideValuesForColorizedOutputVm>().ToList());

            // These are the departing colorizable objects whose color bar is still shown. Each is
            // mapped through its first holder to the equivalent cubby in the new context, and that
            // cubby's colorizer settings are collected to be turned on.
            var colorObjects = existingFilter.OfType<IProvideValuesForColorizedOutputVm>().Where(v => v.GetColorizableOutput() != null && GraphicsPaneViewModel.ColorBarOverlay.IsColorBarVisible(v.GetColorizableOutput())).ToList();

            var deactivateVms = new List<IWorkingColorizerSettingsViewModel>();
            foreach (var obj in colorObjects)
            {
                var toy = Facade.Building.GetEquivalentCubbyForContext(obj.GetToy().GetFirstHolderOfMe())?.GetToy();
                var objVm = (IProvideValuesForColorizedOutputVm)Facade.ViewModelManager.ViewModelForToy(toy);
                if (objVm?.WorkingColorizerSettingsVm != null)
                {
                    deactivateVms.Add(objVm.WorkingColorizerSettingsVm);
                }
            }

            // Hiding runs before showing, so settings that appear in both lists end up visible.
            GraphicsPaneViewModel.ColorBarOverlay.SetColorBarVis(colorObjects.Select(c => c.WorkingColorizerSettingsVm).ToList(), false);
            GraphicsPaneViewModel.ColorBarOverlay.SetColorBarVis(deactivateVms, true);

            //callouts
            var gs = (GraphicSettings)Facade.MainGraphicSettings;
            // ToList copies the callouts first, so the removal does not iterate the live
            // collection.
            gs.RemoveCallouts(gs.Callouts.ToList());

            var calloutsForScene = allToyVms.OfType<CalloutToyViewModelBase>().Where(ctvm => ctvm.ShouldBeInMainGraphics).ToList();
            gs.AddCallouts(calloutsForScene);
        }

        private void SPCContextChanged(object sender, System.EventArgs e)
        {
            InitializeGraphicsAndOverlyForNewContext();
        }

        public Image TakeScreenshot()
        {
            // ViewForScreenshots must be set by the view before this is called.
            return ViewForScreenshots.TakeScreenshot();
        }

        protected override void OnDispose()
        {
            GraphicsPaneViewModel.Dispose();
            ToastOverlayViewModel.Dispose();
            Facade.SPCManager.SPCContextChanged -= SPCContextChanged;
            base.OnDispose();
        }
    }
}
