/*
 * Lets the user add point groups one at a time to a network alignment's nominal points bucket.
 * Only point groups that are not in that bucket, and whose counterpart is not there either, can be
 * picked. For each pick, the holder of the picked group is copied into the bucket by a copy
 * command that runs to completion. The step repeats after every pick, and the network is fetched
 * through the supplied function on each use.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    public class AddNominalPointGroupsToNetworkAlignmentStep : SelectionStep
    {
        /// <summary>
        /// Invoked on every check and pick, so the latest network and its nominal points bucket are
        /// always used.
        /// </summary>
        private readonly Func<AlignmentNetwork> _networkAlignmentFunc;

        public AddNominalPointGroupsToNetworkAlignmentStep(IFacade facade, Func<AlignmentNetwork> networkAlignment) : base(facade, () => PromptingStrings.SelectBundleReferencePoints)
        {
            _networkAlignmentFunc = networkAlignment;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddNominalPointGroupsToNetworkAlignmentStep(Facade, _networkAlignmentFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        protected override bool IsSelectable(Toy toy)
        {
            if (!(toy is PointGroupToy))
                return false;

            // Rejects a group that already sits in the nominal points bucket or has a counterpart
            // there, which prevents duplicate copies.
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_networkAlignmentFunc().GetNominalPointsBucket().Yield(), toy))
                return false;

            return true;
        }

        protected override bool RepeatAfterSelection
        {
            get
            {
                return true;
            }
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
        {
            // The holder of the picked group is copied, rather than the group toy itself.
            var cubby = ((IToyViewModel) selectedObjects[0]).GetToy().GetFirstHolderOfMe();

            // The copy command places the holder's copy in the nominal points bucket, and Wait
            // blocks until the command finishes.
            var cmd = new CopyCommand(Facade, cubby.Yield(), _networkAlignmentFunc().GetNominalPointsBucket());
            cmd.Run().Wait();

            return null;
        }
    }
}
