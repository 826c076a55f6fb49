/*
 * Asks the user to pick one unlocked computable object and stores it in a ToyHolder that the
 * caller reads afterwards. Both prompting modes assume constructions, and only whole objects can
 * be picked.
 */
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class SelectIComputableStep : SelectionStep
    {
        private readonly ToyHolder<MetrologyBuildingToy> _holder;

        public SelectIComputableStep(IFacade facade, ToyHolder<MetrologyBuildingToy> holder, string promptText) : base(facade, () => promptText)
        {
            _holder = holder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectIComputableStep(Facade, _holder, PromptText);
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors { get { return AmbiguityResolutionBehavior.AssumeConstructions; } }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors { get { return AmbiguityResolutionBehavior.AssumeConstructions; } }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Locked toys are excluded even when they implement IComputable.
            return toy is IComputable && !toy.Locked;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selection is kept. The 'as' cast stores null when the chosen
            // IComputable is not a MetrologyBuildingToy.
            _holder.Toy = ((IToyViewModel)selectedObjects[0]).GetToy() as MetrologyBuildingToy;

            return null;
        }

    }
}
