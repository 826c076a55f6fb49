/*
 * Scripting action that adds a Clear Measurements toy to the active play list and then configures
 * it from script inputs. OnGetCommandFromThis builds the add command. HarvestResults works on the
 * new toy held by _command: it initializes the toy through CommonInit, resolves its view model,
 * copies any parsed measurement targets into the toy's data and then sets the clear-all flag. Both
 * configuration steps run synchronously through RunSync, so they have finished when HarvestResults
 * returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Localization;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.PlayActions;

/// <summary>
/// Adds Clear Measurements action
/// </summary>
[Category("Play Actions")]
[ExposeToScripting(Description = "Add Clear Measurements action.")]
public class IN_AddClearMeasurementsAction : IN_AddActionBase<AddPlayToyCommand<PlayClearMeasurements>, PlayClearMeasurements>
{
    #region Properties

    /// <summary>
    /// Validation skips this input; HarvestResults passes its value unchanged to the view model's
    /// set-clear-all command.
    /// </summary>
    [Input("Clear measurements from all measurement targets?", 6, false, "False", ExcludeFromValidation = true)]
    public bool ClearAllMeasurements { get; set; }

    /// <summary>
    /// Names of measurement targets, possibly null. HarvestResults parses them into cubbies and
    /// copies those into the new toy's data; a null or empty parse result skips the copy.
    /// </summary>
    [CanBeNull]
    [ViewModelSingleBucketInput("List of measurement targets to clear", typeof(PlayClearMeasurementsToyViewModel), 
        null, 7, false, "None", MappedArgument = "MeasurementsToClear.InputContainers")]
    public List<string> MeasurementsToClear { get; set; }

    public override string Description => $"{Strings.Add} {Strings.Clear_Measurements} {Strings.Action}";

    #endregion // Properties

    #region Constructors
    public IN_AddClearMeasurementsAction() { }

    /// <summary>
    /// Forwards the common message and timeout options to the base and stores the two
    /// clear-measurement inputs for HarvestResults.
    /// </summary>
    public IN_AddClearMeasurementsAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false,
        double timeoutDuration = 1.0, bool clearAllMeasurements = false, List<string> measurementsToClear = null)
        : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
    {
        ClearAllMeasurements = clearAllMeasurements;
        MeasurementsToClear = measurementsToClear;
    }
    #endregion // Constructors

    #region Overrides of IN_AddActionBase<AddPlayToyCommand<PlayClearMeasurements>>

    protected override AddPlayToyCommand<PlayClearMeasurements> OnGetCommandFromThis()
    {
        // The localized Clear Measurements string is used for both text arguments; -1 and true are
        // forwarded unchanged.
        return new AddPlayToyCommand<PlayClearMeasurements>(CurrentFacade, Strings.Clear_Measurements, CurrentFacade.PlayToysManager.ActivePlayList,
            Strings.Clear_Measurements, -1, true);
    }

    /// <summary>
    /// Harvests the properties from built action.  The action needs to provide implementation to harvest its custom inputs.
    /// </summary>
    protected override void HarvestResults()
    {
        // CommonInit must succeed before the view model is touched; a false result aborts the
        // script with a failure-level exception.
        if (!CommonInit(_command.Facade, _command.NewToy))
            throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        // The cast gives null for any other view model type, and then no inputs are applied and
        // the method returns without error.
        var playActionViewModel = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlayClearMeasurementsToyViewModel;

        if (playActionViewModel != null)
        {
            // Parse may leave cubbies null, which is why the next line checks for both null and
            // empty.
            InputValidator.Parse(() => MeasurementsToClear, out List<Cubby> cubbies);
            if (cubbies != null && cubbies.Any())
            {
                //First add all input to a new bucket.
                var removeCommand = new CopyCommand(CurrentFacade, cubbies, _command.NewToy.GetData(), false);
                // The copy finishes synchronously before the clear-all flag is set below.
                RunSync(removeCommand);
            }

            // Sent whenever the view model was found, even when the flag is false.
            RunSync(playActionViewModel.GetSetClearAllMeasurementsCommand(ClearAllMeasurements));
        }
    }
    #endregion // Overrides of IN_AddActionBase<AddPlayToyCommand<PlayClearMeasurements>>
}
