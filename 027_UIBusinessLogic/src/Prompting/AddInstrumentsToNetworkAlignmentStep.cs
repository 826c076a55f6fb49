/*
 * Lets the user add instruments one at a time to a network alignment. The network is fetched
 * through the supplied function each time it is needed. Only instruments that are not already in
 * the network's instruments bucket, and whose counterpart is not there either, can be picked. Each
 * pick runs a set-instrument command to completion. RepeatAfterSelection keeps the step prompting
 * after every pick.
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
    public class AddInstrumentsToNetworkAlignmentStep : SelectionStep
    {
        /// <summary>
        /// Invoked on every check and pick rather than cached, so the current network is always
        /// used.
        /// </summary>
        private readonly Func<AlignmentNetwork> _networkAlignmentFunc;

        public AddInstrumentsToNetworkAlignmentStep(IFacade facade, Func<AlignmentNetwork> getNetworkAlignment) : base(facade, () => PromptingStrings.SelectInstrumentsForNetworkAlignmentPrompt)
        {
            _networkAlignmentFunc = getNetworkAlignment;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddInstrumentsToNetworkAlignmentStep(Facade, _networkAlignmentFunc);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes
        {
            get { return SelectionManager.SelectionModes.Object; }
        }

        protected override bool IsSelectable(Toy toy)
        {
            if (!(toy is Instrument))
                return false;

            // Rejects an instrument that is already in the instruments bucket or has a counterpart
            // there, so the same instrument cannot be added twice.
            if (AmbiguityResolver.IsCounterpartOrCandidateAlreadyInBuckets(_networkAlignmentFunc().GetInstrumentsBucket().Yield(), toy))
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
            // IsSelectable admits only instruments, so the toy behind the selected view model can
            // be cast to Instrument.
            var instrument = (Instrument) ((IToyViewModel) selectedObjects[0]).GetToy();

            var cmd = new SetInstrumentForAlignmentCommand(Facade, _networkAlignmentFunc(), instrument.Yield());
            cmd.Run().Wait();

            // No follow-up step is returned; because the step repeats, the user can go on picking
            // instruments.
            return null;
        }
    }
}
