/*
 * Narrows a bucket-filling prompt step to Cloud and ScanPassToy items, with an option to clear
 * those types from the buckets first. Buckets are read through a delegate each time they are used.
 * When clearing is enabled, both a selection and an empty confirmation delete every cubby holding
 * a Cloud or ScanPassToy before base.OnSelected runs, so the new picks survive. No ambiguity
 * behaviors are overridden, so the base class settings apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Graphics;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting
{
    public class AddCloudsAndPassesToInputBucketStep : AddToInputBucketStepBase
    {
        /// <summary>
        /// When true, clouds and passes already in the buckets are removed before new ones are
        /// added, or removed outright on an empty confirmation.
        /// </summary>
        private readonly bool _clearExistingSelection;

        public AddCloudsAndPassesToInputBucketStep(IFacade facade, Func<List<Toy>> buckets, bool clearExistingSelection, Func<string> promptText) :
            base(facade, buckets, promptText)
        {
            _clearExistingSelection = clearExistingSelection;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddCloudsAndPassesToInputBucketStep(Facade, _buckets, _clearExistingSelection, _promptText);
        }

        protected override bool IsSelectable(Toy toy)
        {
            // Anything that is not a Cloud or ScanPassToy is rejected before the base checks run.
            if (!(toy is Cloud || toy is ScanPassToy))
            {
                return false;
            }

            return base.IsSelectable(toy);
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            if (_clearExistingSelection)
            {
                // Deletion runs first so the objects being selected now are not among those
                // removed.
                RemoveExistingCloudsAndPassesFromBuckets();
            }

            return base.OnSelected(selectedObjects, selectionSource);
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            if (_clearExistingSelection)
            {
                RemoveExistingCloudsAndPassesFromBuckets();
            }

            return null;
        }

        private void RemoveExistingCloudsAndPassesFromBuckets()
        {
            List<Cubby> cubbies = new List<Cubby>();
            var buckets = _buckets();
            // Cubbies of Cloud pairs and then ScanPassToy pairs from every bucket are collected
            // into one list for a single delete command.
            cubbies.AddRange(buckets.SelectMany(buck => buck.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<Cloud>().Select(p => p.cubby)));
            cubbies.AddRange(buckets.SelectMany(buck => buck.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<ScanPassToy>().Select(p => p.cubby)));
            var command = new DeleteCommand(Facade, cubbies, DeletionMode.Default);
            // Blocking on Wait means the removal is complete before this method returns.
            command.Run().Wait();
        }
    }
}
