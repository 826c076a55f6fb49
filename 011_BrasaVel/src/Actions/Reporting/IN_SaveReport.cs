/*
 * Scripting command that saves one report to a file without showing it. It reuses
 * ShowReportCommand through ShowAndSaveReport and sets SaveOnly and the target file name on it.
 * ShowAndSaveReport maps such a command back to this action.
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
/// Saves a report to a file
/// </summary>
[Category("Reporting")]
[ExposeToScripting(Description = "Save Report.")]
public class IN_SaveReport : ShowAndSaveReport
{
    #region properties

    /// <summary>
    /// Gets / sets the report
    /// </summary>
    [ListToStringInput("Report file name", typeof(ReportToy), MappedArgument = "Reports")]
    public string Report { get; set; }

    [Input("Report file name", 1)]
    public string ReportFileName { get; set; }

    #endregion // properties

    #region Constructors
    public IN_SaveReport() { }

    public IN_SaveReport(string report, string reportFileName)
    {
        Report = report;
        ReportFileName = reportFileName;
    }

    #endregion // Constructors

    #region Overrides of ScriptingCommandWithCommand<ShowReportCommand>

    protected override ShowReportCommand OnGetCommandFromThis()
    {
        // Parse resolves the report text to a single ReportToy, so the command always receives a
        // one-item list.
        InputValidator.Parse(() => Report, out ReportToy report);
        var cmd = new ShowReportCommand(CurrentFacade, new List<ReportToy>{report});
        // ShowAndSaveReport checks SaveOnly to map the command back to IN_SaveReport instead of
        // IN_ShowReport.
        cmd.SaveOnly = true;
        cmd.ReportFileName = ReportFileName;
        return cmd;
    }
    #endregion // Overrides of ScriptingCommandWithCommand<ShowReportCommand>
}
