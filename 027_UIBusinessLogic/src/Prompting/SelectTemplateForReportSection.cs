/*
 * Prompts for one template drawing and makes it the template of a report section by running
 * SetReportSectionTemplateCommand and waiting for it. A toy qualifies only if it is a DrawingToy
 * whose view model is a DrawingToyViewModel of DrawingType.Template. Confirming with no selection
 * runs the same command with null as the template.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Prompting
{
    public class SelectTemplateForReportSection : SelectionStep
    {
        /// <summary>
        /// This function is invoked each time a command is built rather than stored as a toy. That
        /// way the section is looked up when the user finishes the step, not when the step is
        /// created.
        /// </summary>
        private readonly Func<ReportSectionToy> _reportSectionToy;

        public SelectTemplateForReportSection(IFacade facade, Func<ReportSectionToy> reportSectionToy)
            : base(facade, () => PromptingStrings.Select_Template)
        {
            _reportSectionToy = reportSectionToy;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new SelectTemplateForReportSection(Facade, _reportSectionToy);
        }

        public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

        protected override AmbiguityResolutionBehavior BasicPromptingBehaviors => AmbiguityResolutionBehavior.AssumeConstructions | AmbiguityResolutionBehavior.AssumePointGroup;

        protected override AmbiguityResolutionBehavior AdvancedPromptingBehaviors => AmbiguityResolutionBehavior.ProvideConstructionAndOutputsAsOptions | AmbiguityResolutionBehavior.ProvidePointGroupAndPointsAsOptions;

        protected override bool IsSelectable(Toy toy)
        {
            // it should only be template drawing
            if (toy is DrawingToy)
            {
                var vm = Facade.ViewModelManager.ViewModelForToy(toy) as DrawingToyViewModel;
                // A drawing without a view model, or whose view model is not a
                // DrawingToyViewModel, yields null here and is rejected.
                return vm is not null && vm.DrawingType is Interfaces.Reports.DrawingType.Template;
            }

            return false;
        }

        public override IEnumerable<IPromptStep> PromptConfirmedWithNoSelection()
        {
            var reportSectionToy = _reportSectionToy();
            var command = new SetReportSectionTemplateCommand(Facade, reportSectionToy, null);
            command.Run().Wait();
            return null;
        }

        protected override IEnumerable<IPromptStep> OnSelected(List<Object> selectedObjects, SelectionSource selectionSource)
        {
            var reportSectionToy = _reportSectionToy();
            // Only the first selected object is used. It is cast straight to DrawingToyViewModel,
            // the same view model type IsSelectable required.
            var templateToy = ((DrawingToyViewModel)selectedObjects[0]).Toy;
            var command = new SetReportSectionTemplateCommand(Facade, reportSectionToy, templateToy);
            command.Run().Wait();
            return null;
        }
    }
}
