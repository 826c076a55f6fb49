/*
 * Script action that creates a report from a list of tree paths and outputs it. Paths can be given
 * to the constructor or appended one at a time with the scriptable Add method.
 * OnGetCommandFromThis parses them to cubbies for CreateReportCommand, and OnSetThisFromCommand
 * turns a command's cubbies back into paths. HarvestResults wraps the new report toy as NewReport.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Actions.Features;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Managers;
using UI.Localization;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Creates a report for the given items.
    /// </summary>
    [Category("Reporting")]
    [ExposeToScripting(Description = "Create report.")]
    public class IN_CreateReport : ScriptingCommandWithFacade<CreateReportCommand>
    {
        public IN_CreateReport()
        {
        }

        public IN_CreateReport(List<string> itemsToAdd = null)
        {
            Items = itemsToAdd;
        }

        #region Public Inputs

        /// <summary>
        /// Excluded from automatic validation; the list is parsed to cubbies only when the command
        /// is built.
        /// </summary>
        [ListInput("Items to report.", typeof(string), typeof(Cubby),
            optional: false, defaultValue: "None", ExcludeFromValidation = true)]
        public List<string> Items { get; set; }

        #endregion

        #region Scripting Methods

        [ScriptableMethod("Add an object to the Input list.", false)]
        public void Add(string dataItem)
        {
            // Creates the list on first use, so Add works on an action made with the parameterless
            // constructor or given a null list.
            if (Items == null)
                Items = new List<string>();
            Items.Add(dataItem);
        }

        #endregion

        #region Specialized BaseObject Methods

        /// <inheritdoc />
        protected override void OnSetThisFromCommand(CreateReportCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            // Rebuilds the path strings with GetPath(false); a null CubbiesToReport leaves Items
            // null rather than empty.
            Items = cmd.CubbiesToReport?.Select(c => c.GetPath(false)).ToList();
        }

        /// <inheritdoc />
        protected override CreateReportCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Items, out List<Cubby> cubbies);
            // The trailing false is passed straight to CreateReportCommand.
            return new CreateReportCommand(CurrentFacade, cubbies, false);
        }

        protected override void HarvestResults()
        {
            // Reads the command's NewToy, so it gives a report only after the command has run.
            NewReport =_command.NewToy.Wrap(CurrentFacade);
        }
        #endregion

        #region Outputs

        /// <summary>
        /// The newly created report.
        /// </summary>
        [Output("Resultant report path in the tree.")]
        public IN_Data NewReport { get; private set; }

        #endregion
    }
}
