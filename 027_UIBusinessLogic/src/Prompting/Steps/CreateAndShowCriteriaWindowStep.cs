using GARSALIA.Data.Metrology;
using System.Linq;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting.Steps
{
    /// <summary>
    ///     Step that adds a CriteriaWindowToy after getting input from the user via a Dialog.
    /// </summary>
    public class CreateAndShowCriteriaWindowStep : PromptStepBase
    {
        private readonly ToyHolder<Instrument> _instrumentHolder;

        public CreateAndShowCriteriaWindowStep(IFacade facade, ToyHolder<Instrument> instHolder)
            : base(facade)
        {
            this._instrumentHolder = instHolder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new CreateAndShowCriteriaWindowStep(Facade, _instrumentHolder);
        }

        protected override void OnBegin()
        {
            // Show the criteria format editor dialog...
            var criteriaEditorVm = new CriteriaFormatEditorViewModel();
            // Blocks until the dialog closes, so the result and watch list read below are final.
            criteriaEditorVm.Show().Wait();

            // Only Cancel stops the step; any other result goes on to add the toy.
            if (criteriaEditorVm.DialogResult == Interfaces.Dialogs.DialogButton.Cancel)
            {
                // Canceled? Don't proceed any further.
                return;
            }

            // Add the CriteriaWindow toy...
            var cmd = new AddCriteriaWindowToyCommand(_instrumentHolder.Toy, criteriaEditorVm.CriteriaWatchList, Facade);
            // Waited on so that NewToy is set before it is checked below.
            cmd.Run().Wait();

            // Make sure we actually added one before we move on...
            if (cmd.NewToy.WindowCriteriaList.Any())
            {
                // Blocks until a view model wraps the new toy, and casts it; the toy must be
                // wrapped as a CriteriaWindowToyViewModel.
                var criteriaWindowVm = (CriteriaWindowToyViewModel) Facade.ViewModelManager.WaitForToyToBeWrapped(cmd.NewToy);

                // Show the CriteriaWindowToy if it has an associated instrument...
                if (criteriaWindowVm.GetAssociatedInstrument != null)
                {
                    // Without an associated instrument the toy is still added, just not shown.
                    criteriaWindowVm.ShowCriteriaWindow();
                }
            }
        }
    }
}
