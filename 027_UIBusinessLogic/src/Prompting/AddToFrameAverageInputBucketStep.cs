/*
 * Lets the user pick several objects whose transforms feed a frame-averaging construction, and
 * copies the picks into that construction's primary bucket. The construction comes from a delegate
 * that is read on every check, so the step follows whatever construction the caller currently
 * supplies. IsSelectable rejects items already in the bucket, instruments of the enclosing
 * alignment, and outputs of the frame itself. It then accepts only INTransform toys that are not
 * points, clouds or spheres. OnSelected copies each pick's first holder in one blocking command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// Lets the user choose the objects whose frames should be averaged.
    /// The selected objects are added to the primary input bucket of the frame construction.
    /// </summary>
    public class AddToFrameAverageInputBucketStep : SelectionStep
    {
        /// <summary>
        /// Evaluated on every call rather than cached, so the checks use the current construction.
        /// </summary>
        private readonly Func<Construction> _frameConstructionFunc;

        public AddToFrameAverageInputBucketStep(IFacade facade, Func<Construction> frameConstructionFunc) : 
            base(facade, () => PromptingStrings.SelectObjectsWhoseFramesShouldBeAveraged)
        {
            _frameConstructionFunc = frameConstructionFunc;
        }


        protected override IPromptStep OnMakeCopy()
        {
            return new AddToFrameAverageInputBucketStep(Facade, _frameConstructionFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        public override bool AllowMultipleSelection => true;

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions;

        protected override bool IsSelectable(Toy toy)
        {

            var frameConstruction = _frameConstructionFunc();
            
            // Prevents the same input, or its counterpart, from being added to the primary bucket
            // twice.
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(frameConstruction.GetPrimaryBucket().Yield(), toy))
            {
                return false;
            }
            
            if (toy is Instrument instrument)
            {
                // The frame construction's grandparent is checked as an Alignment, and instruments
                // belonging to it are excluded.
                var alignment = frameConstruction.GetParent()?.GetParent() as Alignment;
                if (alignment != null && alignment.GetInstruments().Contains(instrument))
                {
                    return false;
                }
            }

            // An output computed by this frame construction is excluded, so the frame cannot take
            // its own result as an input.
            if (((toy as ICanBeComputableOutput)?.MyComputable == frameConstruction))
            {
                return false;
            }

            if (toy is Construction construction)
            {
                // A construction is judged by the toy its actual behavior makes. For example, a
                // construction whose actual is a PointToy fails the test below.
                toy = construction.GetActualBehavior().MakeToy();
            }

            // Needs INTransform, but PointToy, Cloud and SphereToy are excluded even when they
            // implement it.
            var passes = toy is INTransform && !(toy is PointToy) && !(toy is Cloud) && !(toy is SphereToy);
            return passes;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // Each selection must be an IToyViewModel; its toy's first holder is the cubby that
            // gets copied.
            var cubbies = selectedObjects.Cast<IToyViewModel>().Select(tvm => tvm.GetToy().GetFirstHolderOfMe());
            var copyCommand = new CopyCommand(Facade, cubbies, _frameConstructionFunc().GetPrimaryBucket(), false);
            // Wait makes the copy finish before the step reports completion.
            copyCommand.Run().Wait();
            
            return null;
        }
    }
}
