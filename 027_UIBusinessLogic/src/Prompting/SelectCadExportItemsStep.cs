/*
 * Lets the user pick several CAD toys and valid physical toys for CAD export, appending each
 * selection to the list passed in. Copies made by OnMakeCopy share that same list, so picks from
 * every copy accumulate in one place. Clouds, and toys already in the list, are refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class SelectCadExportItemsStep : SelectionStep
    {
        /// <summary>
        /// Owned by the caller and filled in place; the caller reads the chosen items from it after
        /// prompting.
        /// </summary>
        private readonly List<PhysicalToy> _holder;

        public SelectCadExportItemsStep(IFacade facade, List<PhysicalToy> holder, Func<string> promptText) 
            : base(facade, promptText)
        {
            _holder = holder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectCadExportItemsStep(Facade, _holder, _promptText);
        }

        public override bool AllowMultipleSelection
        {
            get { return true; }
        }

        public override UI.BusinessLogic.Managers.SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return UI.BusinessLogic.Managers.SelectionManager.SelectionModes.Object;
            }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get
            {
                return 
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions |
                    AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions;
            }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions |
                    AmbiguityResolutionBehavior.ProvideMeshMakerAndMeshAsOptions;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Membership in the list stops the same toy from being added twice, and clouds are
            // refused before any type test.
            if (_holder.Contains(toy) || toy is Cloud)
                return false;

            // CAD toys are accepted whatever their state, while other physical toys must be Valid.
            return toy is CADToy || (toy is PhysicalToy && ((PhysicalToy)toy).Valid);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Every selected view model's toy is appended in selection order.
            _holder.AddRange(selectedObjects.Select(s => ((IToyViewModel) s).GetToy() as PhysicalToy));
            return null;
        }
    }
}
