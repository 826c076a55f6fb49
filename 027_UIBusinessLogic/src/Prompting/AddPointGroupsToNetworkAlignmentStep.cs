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
using UI.BusinessLogic.ViewModels.Toys;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
    /// <summary>
    /// Lets the user add point groups one at a time to a network alignment's point groups bucket.
    /// Groups that are already in that bucket, or whose counterpart is there, are not selectable.
    /// For each pick, the holder of the picked group is copied into the bucket by a copy command
    /// that runs to completion. RepeatAfterSelection keeps the prompt active, and the network is
    /// fetched through the supplied function every time.
    /// </summary>
    public class AddPointGroupsToNetworkAlignmentStep : SelectionStep
    {
        /// <summary>
        /// Invoked on every check and pick, so the bucket always belongs to the current network.
        /// </summary>
        private readonly Func<AlignmentNetwork> _networkAlignmentFunc;

        public AddPointGroupsToNetworkAlignmentStep(IFacade facade, Func<AlignmentNetwork> networkAlignmentFunc) : base(facade, () => PromptingStrings.ChoosePointGroupsForNetworkPrompt)
        {
            _networkAlignmentFunc = networkAlignmentFunc;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddPointGroupsToNetworkAlignmentStep(Facade, _networkAlignmentFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        protected override bool IsSelectable(Toy toy)
        {
            if (!(toy is PointGroupToy))
                return false;

            // Rejects a group that is already in the point groups bucket or has a counterpart
            // there, so no group is copied in twice.
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_networkAlignmentFunc().GetPointGroupsBucket().Yield(), toy))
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
            // The first selected object's view model yields the toy, and the holder of that toy is
            // what gets copied.
            var cubby = ((IToyViewModel)selectedObjects[0]).GetToy().GetFirstHolderOfMe();

            // Wait blocks until the copy is made, so by the next prompt the group counts as
            // already in the bucket.
            var cmd = new CopyCommand(Facade, cubby.Yield(), _networkAlignmentFunc().GetPointGroupsBucket());
            cmd.Run().Wait();

            return null;
        }
    }
}
