/*
 * Frames graphics in a view by moving a pane's camera. The fit-selected action gathers the toy
 * view models of context cubbies under the data node, while the fit-all action returns null
 * instead of a set. GraphicsFitCommand widens ToyVmsToFit with the items each toy affects and
 * keeps only visible, non-empty graphics. It then asks the pane for an autoscaled camera along the
 * current view axes. A null or empty set is described as Fit All and passes a null toy list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    // ----------------------------------------------------------------------------------------------------------------
    public class GraphicsFitSelectedUserAction : GraphicsFitUserActionBase
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubVms, List<IToyViewModel> toyVms, List<Toy> ____)
        {
            // All is true for an empty list, so with no toy view models the action is still
            // offered unless a cubby lies under the active playlist. A single callout, or a single
            // toy whose visibility can't be set, removes it.
            if (toyVms.All(tvm => SetVisibilityUserAction.CanSetVisibility(tvm) && !(tvm is CalloutToyViewModelBase))
                && !cubVms.Any(cvm => cvm.IsDescendentOf(facade.ActivePlayList)))
            {
                actionList.Add(new GraphicsFitSelectedUserAction(facade));
            }
        }

        public GraphicsFitSelectedUserAction(IFacade facade, IGraphicsPaneViewModel paneVmToFit = null) : base(facade, paneVmToFit) { }

        protected override HashSet<IToyViewModel> GetToyVmsToFit(List<ICubbyViewModel> contextCubbyViewModels)
        {
            // Only cubbies under Facade.DataNode count, and the set drops repeats when cubbies
            // share a toy view model.
            var toyVmsToFit = new HashSet<IToyViewModel>(contextCubbyViewModels.Count);
            foreach (var cubbyVm in contextCubbyViewModels)
            {
                if (cubbyVm.IsDescendentOf(Facade.DataNode))
                {
                    toyVmsToFit.Add(cubbyVm.ToyViewModel);
                }
            }

            return toyVmsToFit;
        }

        public override string MenuTitle => CommandStrings.Frame_in_View;

        public override string IconResource => "FitSelectedIcon";

        public override string InputGestureText => "F";

        public override int Priority => 230;
    }

    public class GraphicsFitAllUserAction : GraphicsFitUserActionBase
    {
        public GraphicsFitAllUserAction(IFacade facade, IGraphicsPaneViewModel paneVmToFit = null) : base(facade, paneVmToFit) { }

        public override string MenuTitle => Localization.Strings.Fit_All;

        public override string IconResource => "FitAllIcon";

        public override string InputGestureText => "Shift+F";

        public override int Priority => 231;

        /// <summary>
        /// Null, not an empty set; GraphicsFitCommand describes a null set as Fit All.
        /// </summary>
        protected override HashSet<IToyViewModel> GetToyVmsToFit(List<ICubbyViewModel> contextCubbyViewModels) => null;
    }

    // ----------------------------------------------------------------------------------------------------------------
    public class GraphicsFitCommand : CommandBase
    {
        private const double TransitionTime = 0.5;

        public override Exception CanExecuteException => null;

        public GraphicsFitCommand(IFacade facade) : base(facade) { }

        public HashSet<IToyViewModel> ToyVmsToFit { get; set; }

        public IGraphicsPaneViewModel PaneVmToFit { get; set; }

        public override string Description
        {
            get
            {
                return ToyVmsToFit != null ? Localization.Strings.Fit_Selected : Localization.Strings.Fit_All;
            }

            set
            {
#pragma warning disable S1186 // Methods should not be empty
#pragma warning restore S1186 // Methods should not be empty
            }
        }

        public override void Undo()
        {
            throw new InvalidOperationException();
        }

        protected override bool Undoable { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (Globals.InUnitTest)
            {
                return;
            }

            // Falls back to the main graphics pane when no pane view model was given or it has no
            // pane.
            var paneToFit = PaneVmToFit?.GraphicsPane ?? Facade.MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane;

            var toys = GetToyVmsToFit();

            // The current camera's X and Y axes are passed as the view and second direction, so
            // the fit keeps the present orientation.
            var xform = paneToFit.GetCameraState().GetCameraTransform();
            var viewDir = xform.GetXAxis();
            CameraState cameraState = paneToFit.GetAutoscaledCamera(viewDir, xform.GetYAxis(), toys, null, null, 0.3);

            paneToFit.SetCameraState(cameraState, 0.5 / 2);
        }

        private List<object> GetToyVmsToFit()
        {
            // A non-empty input whose items are all filtered out returns an empty list, not null.
            if (ToyVmsToFit == null || !ToyVmsToFit.Any())
            {
                return null;
            }



            var toysToFit = new HashSet<IToyViewModel>();
            foreach (var toyVm in ToyVmsToFit)
            {
                toysToFit.UnionWith(toyVm.GraphicItemsIAffect());
            }

            // Instruments reached only through GraphicItemsIAffect are dropped. Contains still
            // sees the original selection because the union comes after. For example, selecting A,
            // which affects instrument B and toy C, keeps C and drops B.
            toysToFit.RemoveWhere(vm =>
            {
                if (vm is InstrumentToyViewModel && !ToyVmsToFit.Contains(vm))
                {
                    return true;
                }

                return false;
            });

            // The affected items are written back into ToyVmsToFit, so the property holds the
            // widened set after Do.
            ToyVmsToFit.UnionWith(toysToFit);
            var toysToFitVG = new List<object>(ToyVmsToFit.Count);
            foreach (var toy in ToyVmsToFit)
            {
                // Only graphics-capable items in the AlphaVisibleSelected state are framed, minus
                // invalid physical toys, vector groups without vectors and clouds without points.
                if (toy is IAppearInGraphics && toy.VisibilityState == VisibilityState.AlphaVisibleSelected)
                {
                    switch (toy.GetToy())
                    {
                        case PhysicalToy physicalToy when !physicalToy.Valid:
                            continue;
                        case VectorGroupToy vectorGroupToy when !vectorGroupToy.Vectors.Any():
                            continue;
                        case Cloud cloudToy when cloudToy.PointCount == 0:
                            continue;
                    }

                    toysToFitVG.Add(toy);
                }
            }

            return toysToFitVG;
        }
    }
}
