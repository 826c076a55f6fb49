/*
 * Hidden scripting command for adding inputs to a new Clear Measurements toy from the context
 * menu. It never builds a command of its own. MappedSetCommand points to a default
 * IN_AddClearMeasurementsAction, which is the scripting action this command maps to.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;

namespace BrasaVel.Actions.PlayActions;

/// <summary>
/// Adds Clear Measurements action from context menu.
/// </summary>
[ExposeToScripting(HideFromUI = true, Description = "Clear Measurements action from context menu.")]
public class IN_AddInputsToPlayClearMeasurementsToyCommand : ScriptingCommandWithFacade<AddInputsToNewPlayClearMeasurementsToyComand>
{
    #region Overrides of ScriptingCommandWithCommand<AddInputsToNewPlayClearMeasurementsToyCommand>

    /// <summary>
    /// Returns null, so this type never produces a command itself.
    /// </summary>
    protected override AddInputsToNewPlayClearMeasurementsToyComand OnGetCommandFromThis() => null;
    #endregion // ScriptingCommandWithCommand<AddInputsToNewPlayClearMeasurementsToyCommand>

    #region Overrides of ScriptingCommand

    /// <summary>
    /// Each instance starts with a new default IN_AddClearMeasurementsAction; the setter lets it be
    /// replaced.
    /// </summary>
    public override IScriptingCommand MappedSetCommand { get; set; } = new IN_AddClearMeasurementsAction();
    #endregion // ScriptingCommand
}
