/*
 * Collects nominal or actual inputs for best-fit alignments; the flag given at construction picks
 * both the bucket and the prompt text. Each pick's holder is copied into the chosen bucket of
 * every alignment, and the step repeats so several inputs can be added. Confirming with nothing
 * selected instead gives each empty bucket a play measurement target. For actual buckets, it also
 * points the measurement target at the alignment's first instrument. IsSelectable admits
 * point-reducible toys and drillable containers that are not already in either bucket of any
 * alignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class SelectBestFitInputsStep : SelectionStep
    {
        private readonly Func<List<Alignment>> _bestFitAlignmentsFunc;
        /// <summary>
        /// True targets the nominal (reference) bucket, false the actual bucket.
        /// </summary>
        private readonly bool _nominalBucket;

        public SelectBestFitInputsStep(IFacade facade, Func<List<Alignment>> bestFitAlignmentsFunc, bool nominalBucket)
            : base(facade, () => nominalBucket ? PromptingStrings.BestFitReferencesPrompt : PromptingStrings.BestFitActualsPrompt)
        {
            _bestFitAlignmentsFunc = bestFitAlignmentsFunc;
            _nominalBucket = nominalBucket;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectBestFitInputsStep(Facade, _bestFitAlignmentsFunc, _nominalBucket);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get
            {
                return SelectionManager.SelectionModes.Object;
            }
        }

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors
        {
            get
            {
                // Point groups and their individual points are offered as options alongside
                // construction outputs.
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions |
                    AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions; 
        }
        }

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors
        {
            get
            {
                return
                    AmbiguityResolutionBehavior.ProvideConstructionOutputsOnlyAsOptions |
                    AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions; 
            }
        }

        protected override bool RepeatAfterSelection
        {
            get
            {
                return true;
            }
        }

        protected override bool IsSelectable(Toy toy)
        {
			// Allow selection of point reducible and IDrillableContainer toys only here.
			if (!(toy is IPointReducible) && !(toy is IDrillableContainer))
			{
				return false;
			}

            // Both buckets are checked regardless of the flag, so a toy already used as a nominal
            // input cannot also be picked as an actual input, and vice versa.
            foreach (var nextAlignment in _bestFitAlignmentsFunc())
            {
                // Check the input buckets and descendants of those input buckets for an ambiguity.

                var nominalBucket = nextAlignment.GetNominalInputBucket();
                var actualBucket = nextAlignment.GetActualInputBucket();

                var toys = new List<InputBucket>(2) {nominalBucket, actualBucket};

                if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(toys, toy))
                    return false;
            }
            
            return true;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            foreach (var nextAlignment in _bestFitAlignmentsFunc())
            {
                var nextBucket = _nominalBucket ? nextAlignment.GetNominalInputBucket() : nextAlignment.GetActualInputBucket();

                // Only buckets that are still empty are configured; filled buckets are left alone.
                if (nextBucket.Children.Count == 0)
                {
					// A bucket that already has a play toy is treated as already having a
					// measurement target and is skipped.
					var isPlayMeasurementBucket = Facade.PlayToysManager.GetNextPlayToyForData(nextBucket) != null;
					
					// If this is a playmeasurement, it already has a measurement target, so there's no need to configure it here.
				    if(!isPlayMeasurementBucket)
				    {
					    var addPlayMeasurementTargetCommand = new AddPlayMeasurementTargetCommand(Facade, nextBucket, null, -1);
					    addPlayMeasurementTargetCommand.Run().Wait();

					    if (!_nominalBucket)
					    {
						    // With no instruments, or a null instrument list, the target is set
						    // with a null instrument.
						    var setMeasurementTargetCommand = new SetMeasurementTargetCommand(Facade, nextAlignment.GetInstruments()?.FirstOrDefault(), nextAlignment.GetActualInputBucket());
						    setMeasurementTargetCommand.Run().Wait();
					    }
				    }
                }
            }
			// No follow-up steps are produced.
			return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selection is used, and its holder is what gets copied.
            var selectedObj = ((IToyViewModel)selectedObjects[0]).GetToy();

            var drivingContainer = selectedObj.GetFirstHolderOfMe();

            foreach (var alignment in _bestFitAlignmentsFunc())
            {
                var dataBucket = _nominalBucket ? alignment.GetNominalInputBucket() : alignment.GetActualInputBucket();
                // Alignments without the chosen bucket are skipped, and each copy finishes before
                // the next begins.
                if(dataBucket != null)
                {
                var copyCommand = new CopyCommand(Facade, drivingContainer.Yield(), dataBucket);

                copyCommand.Run().Wait();
            }
            }
            return null;
        }
    }
}
