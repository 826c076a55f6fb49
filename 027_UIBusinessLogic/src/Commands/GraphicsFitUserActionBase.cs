/*
 * Runs a graphics fit on a pane chosen at construction, fitting only the toy view models that a
 * subclass picks from the context cubbies.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Base class that handles filtering for Graphics Fit User Actions
    /// </summary>
    public abstract class GraphicsFitUserActionBase : UserAction
    {
        private readonly IGraphicsPaneViewModel _paneVmToFit;
        protected GraphicsFitUserActionBase(IFacade facade, IGraphicsPaneViewModel paneVmToFit)
            : base(facade)
        {
            // With no pane given, the active graphics view's pane is looked up on the dispatcher
            // thread; if that also yields null, OnExecute falls back to the main graphics pane.
            if (paneVmToFit == null)
            {
                Dispatcher.Invoke(() => paneVmToFit = Injector.GetInstance<IWorkspaceManager>().GetActiveViewWithGraphics()?.GetGraphicsPaneViewModel);
            }

            _paneVmToFit = paneVmToFit;
        }

        protected override bool IsSupportedInSpcSampleContext => true;
        protected override bool IsSupportedInInspireViewer => true;
        protected override async Task OnExecute()
        {
            await new GraphicsFitCommand(Facade)
            {
                ToyVmsToFit = GetToyVmsToFit(ContextCubbyViewModels),
                PaneVmToFit = _paneVmToFit ?? Facade.MainGraphicsViewModel.GraphicsPaneViewModel
            }.Run();
        }

        /// <summary>
        /// Subclasses filter the context cubby view models down to the set of toys to fit.
        /// </summary>
        protected abstract HashSet<IToyViewModel> GetToyVmsToFit(List<ICubbyViewModel> contextCubbyViewModels);
    }
}
