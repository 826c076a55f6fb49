/*
 * Runs the create-caliper prompt each time the window is about to show. The prompt has three steps
 * in order: add the caliper through AddCaliperCommand, show its properties, then place the nominal
 * location of the first pad. The steps share one ToyHolder, and CaliperFeatureToy and its view
 * model are read through it. The window closes itself when the workflow ends.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps.Caliper;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Framework;
using GARSALIA.Core;

namespace UI.BusinessLogic.ViewModels
{
    public class AddCaliperViewModel : ViewBoss
    {
        public AddCaliperViewModel(IFacade facade) : base(new WindowParameters(null, false), null, true, true, true, false, facade)
        {
        }

        protected override Action PreviewShow => () =>
        {
            // A new holder on each show gives every run its own caliper, and the steps below
            // capture this instance.
            _holder = new ToyHolder<CaliperFeatureToy>();
            var workflow = new PromptWorkflow (Facade, new List<IPromptStep>
            {
                new AddToyStep<CaliperFeatureToy>(Facade, () =>
                        new AddCaliperCommand(Facade, Facade.UIContext?.GetToy ()?.GetFirstHolderOfMe()), _holder),
                new ShowToyPropertiesStep(Facade,
                        ()=>
                        {
                            // The caliper exists from here on; once it is wrapped the pad panel
                            // can bind its view model.
                            Facade.ViewModelManager.WaitForToyToBeWrapped(_holder.Toy);
                            // Bindings read the view model only after the toy is wrapped, so this
                            // notification must come after the wait.
                            RaisePropertyChanged(nameof(CaliperFeatureToyViewModel));
                            return _holder.Toy.YieldList();
                        }),
                new AddCaliperNominalLocationStep(Facade, _holder, firstPad: true)
            }, () => XamlStrings.AddCaliperUserAction_MenuTitle_Create_Caliper);
            // The close callback is registered before the prompt begins, so it is in place for
            // however the workflow ends.
            workflow.DoWhenEnded(ForceClose);
            Facade.PromptingManager.BeginPrompt(workflow);
        };

        private ToyHolder<CaliperFeatureToy> _holder;

        /// <summary>
        /// This is null until PreviewShow has run and the first step has filled the holder.
        /// </summary>
        public CaliperFeatureToy CaliperFeatureToy => _holder?.Toy;

        /// <summary>
        /// A hard cast: a view model of another type throws InvalidCastException, and a null lookup
        /// result stays null.
        /// </summary>
        public CaliperFeatureToyViewModel CaliperFeatureToyViewModel => (CaliperFeatureToyViewModel)Facade.ViewModelManager.ViewModelForToy(CaliperFeatureToy);

        public override string Title => XamlStrings.AddCaliperUserAction_MenuTitle_Create_Caliper;
    }
}
