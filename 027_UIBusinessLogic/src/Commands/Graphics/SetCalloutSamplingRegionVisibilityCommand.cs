/*
 * Shows or hides the sampling region of regional callouts by flipping ShowRegion on each callout's
 * view model and requesting a scene update. Do drops callouts that are already in the requested
 * state, so the remaining list holds exactly the callouts it flipped, and Undo toggles those back.
 * If none changed, the command reports itself as not undoable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Graphics
{
    public class SetCalloutSamplingRegionVisibilityCommand : CommandBase
    {
        private readonly bool _newState;
        private readonly List<CalloutRegionalValueToy> _callouts;

        public override System.Exception CanExecuteException => null;

        private bool _undoable = true;

        public SetCalloutSamplingRegionVisibilityCommand(IFacade facade, IEnumerable<CalloutRegionalValueToy> callouts, bool newState) : base(facade)
        {
            _newState = newState;
            _callouts = callouts.ToList();
        }

        public override string Description
        {
            get => _newState ? CommandStrings.ShowCalloutRegions : CommandStrings.HideCalloutRegions;
            set { }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // The loop walks backwards so that RemoveAt does not shift callouts still to be
            // visited.
            for (var i = _callouts.Count - 1; i >= 0; i--)
            {
                var callout = _callouts[i];
                var viewModel = (CalloutRegionalValueToyViewModel) Facade.ViewModelManager.ViewModelForToy(callout);

                // For example, hiding three callouts where one is already hidden leaves two in the
                // list, and Undo shows only those two.
                if (viewModel.ShowRegion == _newState)
                {
                    _callouts.RemoveAt(i);
                    continue;
                }

                viewModel.ShowRegion = _newState;
                viewModel.Dirty = true;
            }

            if (!_callouts.Any())
            {
                _undoable = false;
                return;
            }

            Facade.GraphicsPaneMgr.RequestSceneUpdate();
        }

        public override void Undo()
        {
            foreach (var callout in _callouts)
            {
                var viewModel = (CalloutRegionalValueToyViewModel) Facade.ViewModelManager.ViewModelForToy(callout);
                
                // Toggling rather than assigning works because Do flipped every remaining callout
                // once.
                viewModel.ShowRegion = !viewModel.ShowRegion;
                viewModel.Dirty = true;
                Facade.RequestRefresh(viewModel);
            }
            Facade.GraphicsPaneMgr.RequestSceneUpdate();
        }

        protected override bool Undoable => _undoable;
    }
}
