/*
 * Scripting action that adds a Custom Data Field toy to the active play list and configures it
 * from script inputs. HarvestResults initializes the toy held by _command and then gathers
 * view-model commands into a list. The prompt flag is added only when it differs from the view
 * model's current value, and the description and value only when prompting is off. The gathered
 * commands are wrapped in one unexecuted MultiCommand labelled Data Field and run synchronously;
 * if nothing was gathered, nothing runs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Commands.Base;
using UI.Injection;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.Interfaces.Data;
using BrasaVel.Data;

namespace BrasaVel.Actions.PlayActions;


/// <summary>
/// Adds Add Data Field action
/// </summary>
[Category("Play Actions")]
[ExposeToScripting(Description = "Add Custom Data Field action.")]
public class IN_AddCustomDataFieldPlayAction : IN_AddActionBase<AddPlayToyCommand<PlayCustomDataField>, PlayCustomDataField>
{
    #region Properties

    /// <summary>
    /// Required when PromptForDataInput is false; a blank or whitespace value raises a failure in
    /// HarvestResults.
    /// </summary>
    [ViewModelInput("Field Description", typeof(PlayCustomDataFieldViewModel), null, 6, false, "None", MappedArgument = "DataFieldDescriptionDisplay.BuildingValue")]
    public string FieldDescription { get; set; }

    /// <summary>
    /// Required when PromptForDataInput is false; a blank or whitespace value raises a failure in
    /// HarvestResults.
    /// </summary>
    [ViewModelInput("Field Value", typeof(PlayCustomDataFieldViewModel), null, 7, false, "None", MappedArgument = "DataFieldValueDisplay.BuildingValue")]
    public string FieldValue { get; set; }

    /// <summary>
    /// When true, FieldDescription and FieldValue are neither checked nor applied.
    /// </summary>
    [ViewModelInput("Prompt for data input from user", typeof(PlayCustomDataFieldViewModel), null, 8, false, "False", 
        MappedArgument = "PromptForDataFieldEntry.BuildingValue")]
    public bool PromptForDataInput { get; set; }
    #endregion // Properties

    #region Constructors 

    public IN_AddCustomDataFieldPlayAction() { }

    /// <summary>
    /// The parameter promptForFieldValue sets PromptForDataInput.
    /// </summary>
    public IN_AddCustomDataFieldPlayAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false,
        double timeoutDuration = 1.0, string fieldDescription = null, string fieldValue = null, bool promptForFieldValue = false)
        : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
    {
        FieldDescription = fieldDescription;
        FieldValue = fieldValue;
        PromptForDataInput = promptForFieldValue;
    }

    #endregion // Constructors

    #region Overrides of IN_AddActionBase<AddPlayToyCommand<PlayCustomDataField>>

    protected override AddPlayToyCommand<PlayCustomDataField> OnGetCommandFromThis()
    {
        // The literal text "Add Custom Data Field" is used for both text arguments; -1 and true
        // are forwarded unchanged.
        return new AddPlayToyCommand<PlayCustomDataField>(CurrentFacade, "Add Custom Data Field", CurrentFacade.PlayToysManager.ActivePlayList,
            "Add Custom Data Field", -1, true);
    }

    /// <summary>
    /// Harvests the properties from built action.  The action needs to provide implementation to harvest its custom inputs.
    /// </summary>
    protected override void HarvestResults()
    {
        // CommonInit must succeed before the view model is used; a false result aborts the script
        // with a failure-level exception.
        if (!CommonInit(_command.Facade, _command.NewToy))
            throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

        // The cast gives null for any other view model type, and then nothing is queued or run.
        var playActionViewModel = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlayCustomDataFieldViewModel;
        var viewModelCommandsToExecute = new List<ICommandBase>();

        if (playActionViewModel != null)
        {
            // Comparing with the view model's BuildingValue avoids queuing a redundant command.
            // For example, true against a BuildingValue that is already true adds nothing.
            if (!PromptForDataInput.Equals(playActionViewModel.PromptForDataFieldEntry.BuildingValue))
                viewModelCommandsToExecute.Add(playActionViewModel.GetSetPromptForDataFieldEntryViewModelCommand(_command.Facade, PromptForDataInput));

            if (!PromptForDataInput)
            {
                // The description is checked and queued before the value is checked. A missing
                // value therefore throws after the description command was queued, but nothing has
                // run yet because the list only executes at the end.
                if (string.IsNullOrWhiteSpace(FieldDescription))
                    throw new ScriptCommandException("FieldDescription must be provided if PromptForDataInput is False", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                viewModelCommandsToExecute.Add(playActionViewModel.GetSetDataFieldDescriptionViewModelCommand(_command.Facade, FieldDescription));

                if (string.IsNullOrWhiteSpace(FieldValue))
                    throw new ScriptCommandException("FieldValue must be provided if PromptForDataInput is False", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                viewModelCommandsToExecute.Add(playActionViewModel.GetSetDataFieldValueViewModelCommand(_command.Facade, FieldValue));
            }
                
            // Reached with an empty list only when prompting is on and already matches the view
            // model.
            if (!viewModelCommandsToExecute.Any()) return;

            // Grouping makes the queued changes execute as one command under the Data Field label.
            var unexecutedMultiCommand =
                MultiCommand.CreateForUnexecutedCommands(viewModelCommandsToExecute, PropertyStrings.Data_Field);
            RunSync(unexecutedMultiCommand);
        }
    }
    #endregion // Overrides of IN_AddActionBase<AddPlayToyCommand>
}
