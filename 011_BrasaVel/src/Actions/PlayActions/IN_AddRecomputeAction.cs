/*
 * Exposes a scripting command that appends a Recompute play toy to the active play list and then
 * configures it. The facade's add command creates the toy. HarvestResults then runs the shared
 * message and timeout setup and either switches the toy to recompute everything or copies the
 * listed input features into the toy's data. A second scripting type, hidden from the UI, maps its
 * set command onto a fresh recompute action.
 */
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.BusinessLogic.Scripting;
using BrasaVel.Data;
using UI.Interfaces.Commands;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions;

[Category("Play Actions")]
[ExposeToScripting(Description = "Add Recompute action.")]

public class IN_AddRecomputeAction : IN_AddActionBase<AddPlayToyCommand<PlayRecompute>, PlayRecompute>
{
    [CanBeNull]
    [ViewModelSingleBucketInput("List of features to recompute", typeof(PlayRecomputeViewModel), null, 6, false, "None", null, -1, false, "", MappedArgument = "ThingsToRecomputeWrapper.InputContainers")]   
    public List<string> InputFeatures { get; set; }

    [ViewModelInput("Recompute all objects in project?", typeof(PlayRecomputeViewModel), null, 7, false, "False", null, -1, false, "", MappedArgument = "RecomputeEverythingDisplay.BuildingValue" )]
    public bool RecomputeAll { get; set; }

    public IN_AddRecomputeAction() { }

    /// <summary>
    /// inputFeatures defaults to null, which the property allows through CanBeNull.
    /// </summary>
    public IN_AddRecomputeAction(string messageText = "",
                                 bool   skipDisplay = false,
                                 bool   automaticallyAdvance = false,
                                 bool   showMessage = false,
                                 bool   enableMessageTimeout = false,
                                 double timeoutDuration = 1 ,
                                 List<string>    inputFeatures = default,
                                 bool recomputeAll = false)
        :base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
    {
        InputFeatures        = inputFeatures;
        RecomputeAll = recomputeAll;
    }

    protected override AddPlayToyCommand<PlayRecompute> OnGetCommandFromThis() 
        => new (CurrentFacade, 
                Strings.RecomputeObjects,
                CurrentFacade.PlayToysManager.ActivePlayList,
                Strings.RecomputeObjects,
                -1 );

    protected override void HarvestResults()
    {
        if(!CommonInit(_command.Facade, _command.NewToy))// step 1.
        {
            // A false result means no view model was found for the new toy, so the action stops
            // with a failure-level exception.
            throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }
        
        if(_command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) is PlayRecomputeViewModel viewModel)
        {
            // RecomputeAll takes precedence: when it is set, InputFeatures is ignored and only the
            // recompute-everything flag is written.
            if(RecomputeAll)
            {
                RunSync(viewModel.GetSetRecomputeEverythingCommand(RecomputeAll));
            }
            else
            {
                // InputFeatures is parsed into Cubby objects; a null or empty result adds no links
                // rather than failing.
                InputValidator.Parse(() => InputFeatures, out List<Cubby> inputCubbies);
                if(inputCubbies != null && inputCubbies.Any( ))
                {
                    // Copies the parsed cubbies into the new toy's data, and runs synchronously so
                    // the copy is done before HarvestResults returns.
                    CopyCommand createDataLinkCmd = new(_command.Facade, inputCubbies, _command.NewToy.GetData(), index: -1);

                    RunSync(createDataLinkCmd);
                }
            }
        }
    }

    public override string Description => $"{Strings.Add} {Strings.RecomputeObjects} {Strings.Action}";
}

[ExposeToScripting(Description = "Add Recompute action.", HideFromUI = true)]
public class IN_AddInputsToPlayRecomputeToyCommand : ScriptingCommandWithFacade<AddInputsToNewPlayRecomputeToyCommand>
{
    /// <summary>
    /// Points the hidden command's set side at a new IN_AddRecomputeAction, so configuring it goes
    /// through the recompute action's inputs.
    /// </summary>
    public override UI.Interfaces.Commands.IScriptingCommand MappedSetCommand { get; set; } = new IN_AddRecomputeAction();

    public IN_AddInputsToPlayRecomputeToyCommand() { }

    protected override AddInputsToNewPlayRecomputeToyCommand OnGetCommandFromThis() => throw new NotImplementedException();
}
