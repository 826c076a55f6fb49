/*
 * Provides two generic prompt steps that let the user pick toys of type T. One stores a single
 * pick in a ToyHolder; the other accepts multiple picks and appends a new holder per pick to a
 * caller-owned list. Both admit a toy only if it is a T and the optional filter does not reject
 * it. Copies reuse the same holder or list, filter and prompt text.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class SelectToyStep<T> : SelectionStep where T : Toy
    {
        private readonly ToyHolder<T> _holder;
        private readonly Predicate<Toy> _optionalIsSelectableFilter;

        public SelectToyStep(IFacade facade, ToyHolder<T> holder, string promptText,
            Predicate<Toy> optionalIsSelectableFilter = null)
            : base(facade, () => promptText)
        {
            _holder = holder;
            _optionalIsSelectableFilter = optionalIsSelectableFilter;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectToyStep<T>(Facade, _holder, PromptText, _optionalIsSelectableFilter);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override bool IsSelectable(Toy toy)
        {
            // A null filter yields null, and null == false is false, so the check falls through; a
            // filter returning true also falls through. Only an explicit false rejects the toy
            // before the type test.
            if (_optionalIsSelectableFilter?.Invoke(toy) == false)
                return false;

            return toy is T;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            // Only the first selection is stored. The as-cast gives null if the toy is not a T.
            _holder.Toy = ((IToyViewModel)selectedObjects[0]).GetToy() as T;
            return null;
        }
    }

    public class SelectToysStep<T> : SelectionStep where T : Toy
    {
        /// <summary>
        /// This caller-owned list is only appended to, never cleared, so each selection handled by
        /// this step or its copies adds further holders.
        /// </summary>
        private readonly List<ToyHolder<T>> _holder;
        private readonly Predicate<Toy> _optionalIsSelectableFilter;

        public SelectToysStep(IFacade facade, List<ToyHolder<T>> holder, string promptText,
            Predicate<Toy> optionalIsSelectableFilter = null)
            : base(facade, () => promptText)
        {
            _holder = holder;
            _optionalIsSelectableFilter = optionalIsSelectableFilter;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectToysStep<T>(Facade, _holder, PromptText, _optionalIsSelectableFilter);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        public override bool AllowMultipleSelection => true;

        protected override bool IsSelectable(Toy toy)
        {
            if (_optionalIsSelectableFilter?.Invoke(toy) == false)
                return false;

            return toy is T;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            foreach (var toyViewModel in selectedObjects)
            {
                // Builds a fresh holder for each selected view model, in selection order.
                var holder = new ToyHolder<T>{ Toy = ((IToyViewModel)toyViewModel).GetToy() as T};
                _holder.Add(holder);
            }

            return null;
        }
    }
}
