/*
 * Offers a single-object selection prompt that accepts only scale bar toys tied to the instrument
 * given at construction. It then applies the chosen bar through an ApplyScaleBarCommand and blocks
 * until that command's task completes.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class SelectScaleBarStep : SelectionStep
    {
        private readonly Instrument _instrument;

        public SelectScaleBarStep(IFacade facade, Func<string> promptText, Instrument instrument) : base(facade, promptText)
        {
            _instrument = instrument;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectScaleBarStep(Facade, _promptText, _instrument);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override bool IsSelectable(Toy toy)
        {
            if (toy is not ScaleBarToy bar) return false;
            // Validate it has same root as us
            var root = bar.GetActualPhysicalToy().GetContributors();
            // The bar's physical toy must have exactly one contributor, and it must be this very
            // instrument instance. A bar with two contributors is rejected even if one of them is
            // the instrument.
            if (root.Count != 1 || !ReferenceEquals(root.First(), _instrument)) return false;

            return true;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            var scaleBar = (ScaleBarToy)((IToyViewModel)selectedObjects[0]).GetToy();
            var command = new ApplyScaleBarCommand(Facade, scaleBar.YieldList());
            command.Run().Wait();

            // Returns null instead of any follow-up steps.
            return null;
        }
    }
}
