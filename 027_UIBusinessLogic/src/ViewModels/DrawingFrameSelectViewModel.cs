/*
 * Lets the user pick one frame from a cloned toy tree and assigns it to a set of report items.
 * Only frame toy view models and frame constructions are marked selectable. The first selected
 * entry goes through the ambiguity resolver, which may offer construction outputs as options. A
 * resulting FrameToy is then applied to every report item by one command before the window closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using PropertyStrings = UI.Localization.PropertyStrings;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Models;

namespace UI.BusinessLogic.ViewModels
{
    public class DrawingFrameSelectViewModel : DrawingTreeSelectBaseViewModel
    {
        private IEnumerable<ReportItemToy> _reportItemToys;
        public DrawingFrameSelectViewModel(IFacade facade, IEnumerable<ReportItemToy> reportItemToys) : base(facade, facade.DataNode)
        {
            _reportItemToys = reportItemToys;
        }

        public override string WindowName
        {
            get { return PropertyStrings.Select_Frame; }
        }

        public override string MatchingViewOverride => "DrawingTreeSelectView";
        public override bool SelectMany => false;

        protected override bool IsSelectable(ToyViewModelWrapper tvm)
        {
            return tvm.TargetToyViewModel is FrameToyViewModel || tvm.TargetToyViewModel is FrameConstructionViewModel;
        }

        public override async Task ProcessSelectedItemsAndClose(List<ICubbyViewModel> selectedCubbyVms)
        {
            // Only the first selection counts, which matches SelectMany being false. The
            // resolver's filter accepts only FrameToy options, and the as-cast yields null for
            // anything else.
            var selectedToy = (await AmbiguityResolver.Resolve(Facade, selectedCubbyVms.FirstOrDefault()?.ToyViewModel, SelectionSource.ToyTree,
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions, 
                    toy => toy is FrameToy))
                ?.GetToy() as FrameToy;
            if (selectedToy != null)
            {
                var command = new SetReportItemFrameCommand(Facade, _reportItemToys.ToList(), selectedToy);
                await command.Run();
            }
            // The window closes whether or not a frame was set.
            ForceClose();
        }
    }
}
