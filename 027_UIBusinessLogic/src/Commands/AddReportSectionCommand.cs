/*
 * Appends a new section to a report, copies the template of the report's last existing section to
 * it, and selects it in the report's view model. Do refuses a locked report and adds the section
 * under the Section_1 name with an undo entry. It waits for both the new cubby and the report to
 * be wrapped before changing the selection, then notifies the building of the report update. Undo
 * reverses the base command and selects the report's first remaining child, if there is one.
 */
using System;
using System.Linq;
using UI.BusinessLogic.Base;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.BusinessLogic.Commands
{
    public class AddReportSectionCommand : CommandWithToyResult<ReportSectionToy>
    {
        public AddReportSectionCommand(IFacade facade, ReportToy reportToy) : base(facade)
        {
            ReportToy = reportToy;
        }

        public override Exception CanExecuteException
        {
            get
            {
                if (!ReportToy.Locked)
                {
                    return null;
                }
                return new UI.BusinessLogic.Base.CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }
        public ReportToy ReportToy { get; set; }

        public override string Description
        {
            get { return CommandStrings.Add_Report_Section; }
            set { }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // The template is read before the new section is added, so the new section cannot be
            // its own source. With no existing sections it stays null, and the new section gets no
            // template.
            var sectionTemplateToy = ReportToy.GetDescendentToysOfType<ReportSectionToy>()?.LastOrDefault()?.GetSectionTemplateToy();
            ReportSectionToy toy = new ReportSectionToy();
            _newSectionCubby = Facade.Building.AddToy(ReportToy, CommandStrings.Section_1, toy)!;
            AddToUndo(_newSectionCubby, cancelToken);

            if (sectionTemplateToy != null)
            {
                toy.SetSectionTemplateToy(sectionTemplateToy);
            }

            var newCubByVm = Facade.ViewModelManager.WaitForCubbyToBeWrapped(_newSectionCubby);
            var reportToyViewModel = (ReportToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(ReportToy);
            // The selection changes only when both view model wrappers exist.
            if (reportToyViewModel != null && newCubByVm != null)
            {
                reportToyViewModel.ReportSectionsBindable.SelectedReportSectionToy = (ReportSectionToy)_newSectionCubby.Data;
            }

            Building.OnToyUpdate(ReportToy);
            RequestDirtSweep();
        }

        public override void Undo()
        {
            base.Undo();
            // Null when the report has no children left; the selection is then left as it is.
            var cub = ReportToy.Children.FirstOrDefault();
            if (cub == null)
            {
                return;
            }

            var reportToyViewModel = (ReportToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(ReportToy);
            Facade.ViewModelManager.WaitForCubbyToBeWrapped(cub);

            reportToyViewModel.ReportSectionsBindable.SelectedReportSectionToy = (ReportSectionToy)cub.Data;
        }

        /// <summary>
        /// Holds the cubby added by the most recent Do.
        /// </summary>
        private Cubby _newSectionCubby;
    }
}
