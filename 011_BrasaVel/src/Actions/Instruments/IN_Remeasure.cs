/*
 * Clears measurements on chosen features and can then set the next measurement target. With no
 * next target, the RemeasureCommand runs in clear-only mode. With a target, HarvestResults follows
 * the command with a SetMeasurementTargetCommand on the primary HUD's item. OnSetThisFromCommand
 * works the other way, reading the target back from the active play item.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments;

[Category("Instruments")]
[ExposeToScripting("Clear measurements for feature(s).")]
public class IN_Remeasure : ScriptingCommandWithFacade<RemeasureCommand>
{
    /// <summary>
    /// Both flags default to true and map directly onto the RemeasureCommand properties named in
    /// their attributes.
    /// </summary>
    [Input("Sync Play Action with measurement target, if specified.", false, true, mappedArgument: nameof(RemeasureCommand.SyncMeasurementTargetWithPlayToy))]
    public bool SyncMeasurementTargetWithPlayAction { get; set; } = true;

    [Input("If more than one sample exists, should only the current sample be cleared?", false, true, mappedArgument: nameof(RemeasureCommand.CurrentContextOnly))]
    public bool CurrentContextOnly { get; set; } = true;

    public IN_Remeasure()
    {
    }

    public IN_Remeasure(List<string>? featuresToRemeasure, string? nextMeasurementTarget = null, bool syncWithMeasurementTarget = true, bool currentContextOnly = true)
    {
        FeaturesToRemeasure = featuresToRemeasure;
        NextMeasurementTarget = nextMeasurementTarget;
        SyncMeasurementTargetWithPlayAction = syncWithMeasurementTarget;
        CurrentContextOnly = currentContextOnly;
    }

    [CanBeNull]
    [ListInput("List of features where measurements will be cleared", typeof(string), typeof(Toy), mappedArgument: nameof(RemeasureCommand.SelectedToys))]
    public List<string>? FeaturesToRemeasure { get; set; }

    [CanBeNull]
    [ToyInput("Measurement target after measurements are cleared", typeof(IMeasurementTarget), defaultvalue: "None", excludeFromValidation: true)]
    public string? NextMeasurementTarget { get; set; }

    /// <summary>
    /// The next target is recovered only when the command is not clear-only and the active play
    /// item is a PlayMeasurementTarget; otherwise the input keeps its value.
    /// </summary>
    protected override void OnSetThisFromCommand(RemeasureCommand cmd)
    {
        base.OnSetThisFromCommand(cmd);
        if (!cmd.ClearOnly)
        {
            var playMeasTarget = cmd.Facade.PlayToysManager.ActivePlayToy as PlayMeasurementTarget;
             if (playMeasTarget != null)
            {
                // The target is cast to Toy to get its path, so a target that is not a Toy would
                // throw InvalidCastException.
                NextMeasurementTarget = ((Toy)playMeasTarget.GetMeasurementTarget()!).GetPath(false);
            }
        }
    }

    protected override RemeasureCommand? OnGetCommandFromThis()
    {
        InputValidator.Parse(() => FeaturesToRemeasure, out List<Toy> selToyList);
        InputValidator.Parse(() => NextMeasurementTarget, out IMeasurementTarget? nextMeasTarget);
        // clearOnly comes from the target: when NextMeasurementTarget resolves to null it is true;
        // when a target is given it is false, and the target is applied in HarvestResults.
        return new RemeasureCommand(CurrentFacade, selToyList, nextMeasTarget == null, SyncMeasurementTargetWithPlayAction, CurrentContextOnly);
    }

    protected override void HarvestResults()
    {
        if (_command == null)
        {
            return;
        }
        // Parsed again here because OnGetCommandFromThis keeps the resolved target only in a
        // local.
        InputValidator.Parse(() => NextMeasurementTarget, out IMeasurementTarget? nextMeasTarget);
        if (nextMeasTarget != null)
        {
            // The target is set on the item of the primary HUD model; null is passed when there is
            // no primary HUD.
            RunSync(new SetMeasurementTargetCommand(_command.Facade, _command.Facade.InstManager.PrimaryHudModel?.Toy, nextMeasTarget, syncWithPlayToy: SyncMeasurementTargetWithPlayAction));
        }
    }
}
