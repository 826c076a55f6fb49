/*
 * Narrows a bucket-filling prompt step so that only Cloud and MeshToy items can be picked, and can
 * optionally clear those types from the buckets first. The bucket list comes from a delegate that
 * is called again at each removal, so the step always acts on the list the caller currently
 * supplies. When clearing is on, a selection or an empty confirmation first deletes every cubby
 * holding a Cloud or MeshToy under the buckets. Only after that does base.OnSelected run, so the
 * new pick is never caught by the deletion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Graphics;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting
{
    public class AddCloudOrMeshToInputBucketStep : AddToInputBucketStepBase
    {
        /// <summary>
        /// When true, existing clouds and meshes are deleted on both a selection and an empty
        /// confirmation, so a new pick replaces them instead of being added beside them.
        /// </summary>
        private readonly bool _clearExistingSelection;

        public AddCloudOrMeshToInputBucketStep(IFacade facade, Func<List<Toy>> buckets, bool clearExistingSelection, Func<string> promptText) :
            base(facade, buckets, promptText)
        {
            _clearExistingSelection = clearExistingSelection;
        }

        protected override IPromptStep OnMakeCopy()
        {
            // The copy shares the same bucket and prompt delegates, so it works on the same
            // buckets as this step.
            return new AddCloudOrMeshToInputBucketStep(Facade, _buckets, _clearExistingSelection, _promptText);
        }
        
        /// <summary>
        /// Advanced mode reuses the basic behavior, so both modes resolve ambiguity the same way.
        /// </summary>
        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => BasicPromptingBehaviors;
        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors =>
            AmbiguityResolutionBehavior.AssumeOutputMeshFromMeshMaker;

        protected override bool IsSelectable(Toy toy)
        {
            // The type gate runs before the base checks, so any other toy type is rejected without
            // consulting the base class.
            if (!(toy is Cloud || toy is MeshToy))
            {
                return false;
            }

            return base.IsSelectable(toy);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            if (_clearExistingSelection)
            {
                // Clearing has to happen before base.OnSelected, or the items just picked could be
                // deleted along with the old ones.
                RemoveExistingCloudsAndMeshesFromBuckets();
            }

            return base.OnSelected(selectedObjects, selectionSource);
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            if (_clearExistingSelection)
            {
                RemoveExistingCloudsAndMeshesFromBuckets();
            }

            // Returns null instead of any follow-up steps.
            return null;
        }

        private void RemoveExistingCloudsAndMeshesFromBuckets()
        {
            List<Cubby> cubbies = new List<Cubby>();
            var buckets = _buckets();
            // Gathers the cubby of each Cloud pair found under every bucket, and the next line
            // adds each MeshToy pair's cubby to the same list.
            cubbies.AddRange(buckets.SelectMany(buck => buck.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<Cloud>().Select(p => p.cubby)));
            cubbies.AddRange(buckets.SelectMany(buck => buck.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<MeshToy>().Select(p => p.cubby)));
            var command = new DeleteCommand(Facade, cubbies, DeletionMode.Default);
            // Wait blocks until the deletion finishes, so the buckets are already cleared when the
            // caller continues.
            command.Run().Wait();
        }
    }
}
