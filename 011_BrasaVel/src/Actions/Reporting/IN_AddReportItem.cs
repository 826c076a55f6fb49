/*
 * Script action that adds items to an existing report section at a given position.
 * OnGetCommandFromThis parses the section path to a ReportSectionToy and the item paths to toys,
 * then passes both with Index to AddReportItemCommand.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Adds all selected features to the provided report section.
    /// </summary>
    [Category("Reporting")]
    [ExposeToScripting(Description = "Add an item to the report.")]
    public class IN_AddReportItem : ScriptingCommandWithFacade<AddReportItemCommand>
    {
        #region Inputs

        [ToyInput("Report section to put data into.", typeof(ReportSectionToy),
            MappedArgument = nameof(AddReportItemCommand.ReportSectionToy))]
        public string ReportSection {get; set;}

        [ListInput("Items to report.", typeof(string), typeof(Toy),
            order: 1, MappedArgument = nameof(AddReportItemCommand.ToysToWrap))]
        public List<string> Items {get; set;}

        /// <summary>
        /// Defaults to -1 in both the attribute and the property initialiser, so an instance made
        /// with the parameterless constructor also starts at -1.
        /// </summary>
        [Input("Index to begin inserting data.", 2, optional: false,
            defaultValue: "-1")]
        public int Index {get; set;} = -1;

        #endregion Inputs

        public IN_AddReportItem()
        {
        }

        /// <summary>
        /// index keeps the same -1 default as the property, so both construction paths agree.
        /// </summary>
        public IN_AddReportItem(string reportSection, List<string> itemsToReport, int index = -1)
        {
            ReportSection = reportSection;
            Items = itemsToReport;
            Index = index;
        }

        /// <inheritdoc />
        protected override AddReportItemCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => ReportSection, out ReportSectionToy reportSectionToy);

            InputValidator.Parse(() => Items, out List<Toy> itemsToReport);

            // Index is passed through with no range check; what -1 or an out-of-range value does
            // is decided by AddReportItemCommand.
            return new AddReportItemCommand(CurrentFacade, reportSectionToy, itemsToReport, Index);
        }
    }
}
