/*
 * Runs a prompt selection step in which the user picks Cloud objects to feed into every
 * cross-section analysis returned by the supplied delegate. A toy is offered only if no analysis
 * already holds it in its measurement input bucket or uses it as a section-cut slice. On
 * selection, the holder of each picked toy is copied into every analysis's measurement input
 * bucket by running a CopyCommand and waiting for it. The step asks to repeat after a selection
 * and adds no follow-up steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class AddActualsForCrossSectionStep : SelectionStep
    {
        /// <summary>
        /// The delegate is re-invoked on every selectability check and every selection, so it
        /// reflects analyses added or removed while the step is active.
        /// </summary>
        private readonly Func<List<CrossSectionAnalysis>> _crossSections;

        public AddActualsForCrossSectionStep(IFacade facade, Func<List<CrossSectionAnalysis>> crossSectionsAnalysis) : base(facade, () => PromptingStrings.Select_clouds_for_the_Cross_Section)
        {
            _crossSections = crossSectionsAnalysis;
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The copy reuses the same delegate rather than a snapshot list, so both instances see
            // the same live analyses.
            return new AddActualsForCrossSectionStep(Facade, _crossSections);
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.None;

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;

        public override SelectionManager.SelectionModes AllowedSelectionModes =>
            SelectionManager.SelectionModes.Object;

        protected override bool RepeatAfterSelection => true;

        private bool SelectableByToy(Toy toy)
        {
            //These aren't available for selection if they're already part of our cross sections
            foreach (var crossSec in _crossSections())
            {
                if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(
                    crossSec.GetMeasurementInputBucket().Yield(), toy))
                {
                    return false;
                }

                // The toy is also excluded when it is the cloud slice of any of this analysis's
                // ordered section cuts.
                if (crossSec.GetSectionCutsOrdered().Select((cutToy) => cutToy.GetCloudSlice()).Contains(toy))
                {
                    return false;
                }

            }

            // The type test is reached only after every analysis has been checked, so non-cloud
            // toys are also scanned against all analyses first.
            return toy is Cloud;
        }

        protected override bool IsSelectable(Toy toy)
        {
            return SelectableByToy(toy);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Each selected object must be an IToyViewModel, or Cast throws; toys with no holder
            // are dropped, so the list may be empty.
            List<Cubby> selected = selectedObjects.Cast<IToyViewModel>().Select((tvm) => tvm.GetToy().GetFirstHolderOfMe()).Where((t) => t != null).ToList();
            foreach (var crossSec in _crossSections())
            {
                //Copy these into the measurement input bucket. The CrossSectionAnalysis will then be able to use them
                //as needed
                var copyCommand = new CopyCommand(Facade, selected, crossSec.GetMeasurementInputBucket());
                // The step waits on each copy, so all buckets are filled before OnSelected
                // returns.
                copyCommand.Run().Wait();
            }

            // A null result adds no successive steps to the workflow.
            return null;

        }
    }
}
