/*
 * Script action that adds a new section to a named report and exposes it as the NewReportSection
 * output. The report name is parsed to a ReportToy, and AddReportSectionCommand creates the
 * section. HarvestResults then wraps the first cubby the command created in its view model.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Adds a new report section to the selected report.
    /// </summary>
    [Category("Reporting")]
    [ExposeToScripting(Description = "Add a new report section.")]
    public class IN_AddReportSection : ScriptingCommandWithFacade<AddReportSectionCommand>
    {
        public IN_AddReportSection()
        {
        }

        public IN_AddReportSection(string reportToy)
        {
            ReportName = reportToy;
        }

        #region Inputs

        /// <summary>
        /// Parsed to a ReportToy before the command is built.
        /// </summary>
        [ToyInput("Report name", typeof(ReportToy),
            MappedArgument = nameof(AddReportSectionCommand.ReportToy))]
        public string ReportName {get; set;}

        #endregion Inputs

        #region Outputs

        [Output("Newly created report section")]
        public IN_Data NewReportSection { get; private set; }

        #endregion Outputs

        /// <inheritdoc />
        protected override AddReportSectionCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => ReportName, out ReportToy report);

            return new AddReportSectionCommand(this.CurrentFacade, report);
        }

        /// <inheritdoc />
        protected override void HarvestResults()
        {
            // Uses the first new cubby; the ?. passes null to ViewModelForToy when the command
            // created none.
            NewReportSection = new IN_Data(_command.Facade.ViewModelManager.ViewModelForToy(_command.FirstNewCubbyCreated?.GetToy()));
        }
    }
}
