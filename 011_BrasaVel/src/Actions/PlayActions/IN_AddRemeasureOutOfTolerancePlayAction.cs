/*
 * Exposes a scripting command that appends a Remeasure Out of Tolerance play toy to the active
 * play list and sets its retry limit. After the add command creates the toy, HarvestResults
 * applies the shared message and timeout settings through CommonInit. It then gathers property
 * commands for any values that differ and runs them together as one MultiCommand.
 */
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using BrasaVel.Data;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using UI.BusinessLogic.Bindables;

namespace BrasaVel.Actions.PlayActions;

[Category("Play Actions")]
[ExposeToScripting(Description = "Add Remeasure Out of Tolerance action.")]
public class IN_AddRemeasureOutOfTolerancePlayAction : IN_AddActionBase<AddPlayToyCommand<PlayRemeasureOutOfTolerance>, PlayRemeasureOutOfTolerance>
{
    [ViewModelInput("Max Retries", typeof(PlayRemeasureOutOfToleranceViewModel), null, 6, false, "1", null, -1, false, "", MappedArgument = "MaxRetriesDisplay.DisplayProperty.BuildingValue" )]
    public int MaxRetries { get; set; }

    /// <summary>
    /// MaxRetries keeps the int default of 0 here, while the other constructor defaults it to 1.
    /// </summary>
    public IN_AddRemeasureOutOfTolerancePlayAction() { }

    public IN_AddRemeasureOutOfTolerancePlayAction(string messageText         = "",
                                                   bool   skipDisplay        = false,
                                                   bool   automaticallyAdvance  = false,
                                                   bool   showMessage        = false,
                                                   bool   enableMessageTimeout  = false,
                                                   double timeoutDuration    = 1,
                                                   int    maxRetries         = 1)
        :base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
    {
        MaxRetries = maxRetries;
    }

    protected override AddPlayToyCommand<PlayRemeasureOutOfTolerance> OnGetCommandFromThis() 
        => new(CurrentFacade, 
                   CommandStrings.Remeasure_Out_of_Tolerance, 
                   CurrentFacade.PlayToysManager.ActivePlayList, 
                    "Add Remeasure Out of Tolerance",
                    -1
            );

    protected override void HarvestResults()
    {
        if(!CommonInit(_command.Facade, _command.NewToy))// step 1.
        {
            throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        // Changes are collected first so they can run as a single grouped command; only MaxRetries
        // is collected below.
        List<ICommandBase> setPropertyCommands = new();

        if(_command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) is PlayRemeasureOutOfToleranceViewModel viewModel)
        {
            // The display is cast to IntIterator to reach its stored value, and a display of any
            // other type would raise InvalidCastException. An equal value adds nothing to the
            // list.
            if(!MaxRetries.Equals(((IntIterator)viewModel.MaxRetriesDisplay).DisplayProperty.BuildingValue))
            {
                setPropertyCommands.Add( viewModel.CreateModifyMaxRetriesCommand( MaxRetries ) );
            }

            // With nothing collected, no MultiCommand is created, so an unchanged retry count
            // issues no command at all.
            if(!setPropertyCommands.Any( ))
            {
                return;
            }

            MultiCommand mCmd = MultiCommand.CreateForUnexecutedCommands(setPropertyCommands, 
                                                                         CommandStrings.Remeasure_Out_of_Tolerance );

            // Runs synchronously so the retry setting is in place before HarvestResults returns.
            RunSync( mCmd );
        }
    }
}
