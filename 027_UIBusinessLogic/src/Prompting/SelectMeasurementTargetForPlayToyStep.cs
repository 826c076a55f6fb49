/*
 * Prompts for a measurement target and stores the picked toy in a shared holder, so other steps
 * given the same holder can read the choice afterwards.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectMeasurementTargetForPlayToyStep : SelectionStep
    {
        private readonly ToyHolder<MetrologyBuildingToy> _holder;
        public SelectMeasurementTargetForPlayToyStep(IFacade facade, ToyHolder<MetrologyBuildingToy> holder) : base(facade, () => PromptingStrings.Select_the_measurement_target_for_this_action)
        {
            _holder = holder;
        }


        protected override IPromptStep OnMakeCopy()
        {
            return new SelectMeasurementTargetForPlayToyStep(Facade, _holder);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        /// <summary>
        /// Basic and advanced prompting resolve ambiguous picks the same way, by assuming
        /// constructions.
        /// </summary>
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

        protected override bool IsSelectable(Toy toy)
        {
            // Locked toys are refused, and so is any toy whose view model is not a measurement
            // target view model.
            return !toy.Locked && Facade.ViewModelManager.ViewModelForToy(toy) is IMeasurementTargetViewModel;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // The as cast leaves the holder's toy null when the picked toy is not a
            // MetrologyBuildingToy. Returning null adds no further steps.
            _holder.Toy = ((IToyViewModel) selectedObjects[0]).GetToy() as MetrologyBuildingToy;
            return null;
        }
    }
}
