/*
 * Shared base for IN_ShowReport and IN_SaveReport that maps an existing ShowReportCommand back to
 * the matching scripting action. OnSetThisFromCommand picks IN_SaveReport when SaveOnly is set,
 * passing the first report's path and the file name. Otherwise it picks IN_ShowReport with the
 * path of every report.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using System.Linq;
using UI.Injection;
using UI.Interfaces.Managers;

namespace BrasaVel.Actions.Reporting;

/// <summary>
/// Shows a report within a report tab
/// </summary>
[ExposeToScripting(HideFromUI = true, Description = "Base class for IN_ShowReport / IN_SaveReport.  Both share same command")]
public class ShowAndSaveReport : ScriptingCommandWithFacade<ShowReportCommand>
{
    protected override void OnSetThisFromCommand(ShowReportCommand cmd)
    {
        // MappedSetCommand is assigned here, before base.OnSetThisFromCommand runs; GetPath(false)
        // supplies the path strings that the actions' report inputs hold.
        if (!cmd.SaveOnly)
            MappedSetCommand = new IN_ShowReport(cmd.Reports?.Select(r => r.GetPath(false)).ToList());
        else
            MappedSetCommand = new IN_SaveReport(cmd.Reports.FirstOrDefault()?.GetPath(false), cmd.ReportFileName);

        base.OnSetThisFromCommand(cmd);
    }

    /// <summary>
    /// Returns null; the derived actions build the command themselves.
    /// </summary>
    protected override ShowReportCommand OnGetCommandFromThis() => null;
}
