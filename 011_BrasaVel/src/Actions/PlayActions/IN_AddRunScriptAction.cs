/*
 * Exposes a scripting command that appends a Run Script play toy to the active play list and
 * points it at a script file. OnSetThisFromCommand normalizes the file name read back from a
 * command. HarvestResults lets CommonInit apply the shared settings, then checks the path and sets
 * it on the toy's view model.
 */
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.ComponentModel;
using System.IO;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using BrasaVel.Data;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions;

[Category("Play Actions")]
[ExposeToScripting(Description = "Add Run Script action.")]
public class IN_AddRunScriptAction : IN_AddActionBase<AddPlayToyCommand<PlayScript>, PlayScript>
{
    [ViewModelInput("Script path.", typeof(PlayAddScriptViewModel), null, 6, false, "", null, -1, false, "", MappedArgument = "ScriptFilenameDisplay.ButtonLabel" )]
    public string? ScriptFileName { get; set; }


    public IN_AddRunScriptAction() { }

    public IN_AddRunScriptAction(string? messageText = "",
                                 bool    skipDisplay = false,
                                 bool    automaticallyAdvance = false,
                                 bool    showMessage = false,
                                 bool    enableMessageTimeout = false,
                                 double  timeoutDuration = 1,
                                 string? scriptFileName = "")
        : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
    {
        ScriptFileName     =  scriptFileName;
    }


    /// <summary>
    /// After the base fills the properties from cmd, a blank name or the Pick___ prompt text is
    /// turned into null, so the prompt label is never kept as a path.
    /// </summary>
    protected override void OnSetThisFromCommand(AddPlayToyCommand<PlayScript> cmd)
    {
        base.OnSetThisFromCommand(cmd);
        if(string.IsNullOrWhiteSpace(ScriptFileName) ||
           ScriptFileName.Equals(PromptingStrings.Pick___))
        {
            ScriptFileName = null;
        }
    }


    protected override AddPlayToyCommand<PlayScript> OnGetCommandFromThis() 
        => new(CurrentFacade, 
               PropertyStrings.RunScriptActionLabel, 
               CurrentFacade.PlayToysManager.ActivePlayList, 
               PropertyStrings.RunScriptActionLabel,
               -1);

    protected override void HarvestResults()
    {
        if(!CommonInit(_command.Facade, _command.NewToy))// step 1.
        {
            throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        
        if(_command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) is PlayAddScriptViewModel viewModel)
        {
            // These checks run after CommonInit, so the toy and its common settings are already in
            // place when a bad path raises a failure.
            if(string.IsNullOrWhiteSpace(ScriptFileName))
            {
                throw new ScriptCommandException("No script file name provided.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure ) ;
            }

            // Rejects the picker prompt text and any path for which File.Exists is false, which
            // covers missing files as well as paths that cannot be checked.
            if(ScriptFileName.Equals(PromptingStrings.Pick___) || !File.Exists(ScriptFileName))
            {
                throw new ScriptCommandException("No valid file name provided.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure ) ;
            }

            // Only a path that passed both checks reaches the view model.
            SetViewModelPropertyCommand setFilenameCommand = viewModel.GetSetScriptFilenameCommand(ScriptFileName);
            RunSync(setFilenameCommand);
        }
    }

    public override string Description => $"{Strings.Add} {PropertyStrings.RunScriptActionLabel} {Strings.Action}";
}
