/*
 * Scripting command that shows one or more reports in a report tab. It shares ShowReportCommand
 * with IN_SaveReport through ShowAndSaveReport. It does not set SaveOnly, which is the flag the
 * reverse mapping checks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Data;

namespace BrasaVel.Actions.Reporting;

/// <summary>
/// Shows a report within a report tab
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Show Report.")]
public class IN_ShowReport : ShowAndSaveReport
{
    #region properties

    /// <summary>
    /// Gets / sets the report
    /// </summary>
    [ListInput("The report(s) to show.", typeof(string), typeof(ReportToy), MappedArgument = "Reports")]
    public List<string> Reports { get; set; }

    #endregion // properties

    #region Constructors
    public IN_ShowReport() { }

    public IN_ShowReport(List<string> reportsToShow)
    {
        Reports = reportsToShow;
    }

    #endregion // Constructors

    #region Overrides of ScriptingCommandWithCommand<ShowReportCommand>

    protected override ShowReportCommand OnGetCommandFromThis()
    {
        // Parse turns the report names into ReportToy objects, and the resulting list is passed to
        // the command unchanged.
        InputValidator.Parse(() => Reports, out List<ReportToy> reports);
        return new ShowReportCommand(CurrentFacade, reports);
    }
    #endregion // Overrides of ScriptingCommandWithCommand<ShowReportCommand>
}
