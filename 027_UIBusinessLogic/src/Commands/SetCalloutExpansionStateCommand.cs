/*
 * Wraps each toy in its view model and sets the expansion state on those that are callouts,
 * recording each old state first. It then reports an update for every given toy; Undo restores the
 * recorded states and reports the same updates.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the expansion state of the callout view models of the given toys; undo restores each previous state.
    /// </summary>
    public class SetCalloutExpansionStateCommand : CommandBase
    {
        private readonly List<Toy> _toys;
        private readonly CalloutExpansionState _newState;
        /// <summary>
        /// Keyed by view model and filled by Do, so Undo only touches the callouts that were
        /// actually changed.
        /// </summary>
        private readonly Dictionary<ICalloutViewModel, CalloutExpansionState> _previousStates = new Dictionary<ICalloutViewModel, CalloutExpansionState>();

        public SetCalloutExpansionStateCommand(IFacade facade, IEnumerable<Toy> toys, CalloutExpansionState newState) : base(facade)
        {
            _toys = toys.ToList();
            _newState = newState;
        }

        public override Exception CanExecuteException => null;

        public override string Description
        {
            get => CommandStrings.ToggleExpansionState;
            set { }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Clearing first means a repeated Do records the states seen now, not those from an
            // earlier run.
            _previousStates.Clear();
            // Toys whose view model is not a callout are skipped and leave no entry.
            foreach (var vm in _toys.Select(Facade.ViewModelManager.WaitForToyToBeWrapped).OfType<ICalloutViewModel>())
            {
                _previousStates[vm] = vm.ExpansionState;
                vm.ExpansionState = _newState;
            }
            _toys.ForEach(Building.OnToyUpdate);
        }

        public override void Undo()
        {
            foreach (var kvp in _previousStates)
            {
                kvp.Key.ExpansionState = kvp.Value;
            }
            // The update is reported for every toy, including the skipped ones.
            _toys.ForEach(Building.OnToyUpdate);
        }
    }
}
