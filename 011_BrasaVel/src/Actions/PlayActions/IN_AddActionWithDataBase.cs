/*
 * Does the same job as the plain play-action base for play toys whose data is a
 * MetrologyBuildingToy: it holds the same six message and timeout settings and applies them to a
 * new toy through CommonInit. CommonInit waits for the toy to be wrapped in a view model. When
 * that view model is a PlayToyWithDataViewModel<T, TData>, it runs a synchronous set command for
 * each setting that differs from the current value. Unlike the plain base, it records no action
 * name, and its duration check calls IsEqualWithinTolerance without an explicit tolerance.
 * Subclasses call CommonInit after their add command has created the toy.
 */
using System;
using System.CodeDom;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using BrasaVel;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.PlayActions;

public class IN_AddActionWithDataBase<TCmd, T, TData> : ScriptingCommandWithFacade<TCmd> where TCmd : class, UI.Interfaces.Commands.Base.ICommandBase 
                                                                             where T:PlayToyWithData<TData> 
                                                                             where TData:MetrologyBuildingToy
{
    public IN_AddActionWithDataBase() { }

    /// <summary>
    /// timeoutDuration defaults to 0 here. The parameterless constructor also leaves
    /// TimeoutDuration at 0 because the property has no initializer, so neither constructor applies
    /// the attribute's "1.00".
    /// </summary>
    public IN_AddActionWithDataBase(string messageText, bool skipDisplay, bool automaticallyAdvance, bool showMessage, bool enableTimeout, double timeoutDuration = 0d) {
        MessageText = messageText;
        SkipDisplay = skipDisplay;
        AutomaticallyAdvance = automaticallyAdvance;
        ShowMessage = showMessage;
        EnableMessageTimeout = enableTimeout;
        TimeoutDuration = timeoutDuration;
    }

    [ViewModelInput("Message text.", typeof(PlayToyViewModel<PlayToy>), null, 0, false, "None", null, -1, false, "", MappedArgument = "InstructionTextValue.BuildingValue" )]
    public string MessageText { get; set; }
    [ViewModelInput("Skip Display?", typeof(PlayToyViewModel<PlayToy>), null, 1, false, "False", null, -1, false, "", MappedArgument = "SkipDisplay.BuildingValue" )]
    public bool SkipDisplay { get; set; }
    [ViewModelInput("Automatically advance to the next step?", typeof(PlayToyViewModel<PlayToy>), null, 2, false, "False", null, -1, false, "", MappedArgument = "AutomaticallyAdvanceDisplay.BuildingValue" )]
    public bool AutomaticallyAdvance { get; set; }
    [ViewModelInput("Show message text for play action", typeof(PlayToyViewModel<PlayToy>), null, 3, false, "False", null, -1, false, "", MappedArgument = "ShowMessageValue.BuildingValue")]
    public bool ShowMessage { get; set; }
    [ViewModelInput("Enable message timeout for play action", typeof(PlayToyViewModel<PlayToy>), null, 4, false, "False", null, -1, false, "", MappedArgument = "TimeoutValue.BuildingValue" )]
    public bool EnableMessageTimeout { get; set; }
    [ViewModelInput("Timeout duration in seconds", typeof(PlayToyViewModel<PlayToy>), null, 5, false, "1.00", null, -1, false, "", MappedArgument = "TimeoutDurationValue.BuildingValue" )]
    public double TimeoutDuration { get; set; }

    /// <summary>
    /// T is constrained to PlayToyWithData&lt;TData&gt;, so the view-model match below needs both
    /// type arguments. A non-null view model of any other type still returns true with nothing
    /// applied.
    /// </summary>
    protected bool CommonInit(IFacade facade, T playToy)
    {
        IToyViewModel genericViewModel = facade.ViewModelManager.WaitForToyToBeWrapped(playToy);

        if(genericViewModel is PlayToyWithDataViewModel<T, TData> viewModel)
        {
            // Null or whitespace-only text is not sent, which leaves the toy's current instruction
            // text in place.
            if(!string.IsNullOrWhiteSpace( MessageText ))
            {
                var setInstructionTextCommand = viewModel.GetSetInstructionTextCommand(MessageText);
                RunSync(setInstructionTextCommand);
            }

            // Each flag is written only when it differs from the view model, so reapplying
            // identical settings issues no commands.
            if(viewModel.Skip != SkipDisplay)
            {
                var setSkipCommand = viewModel.GetSetSkipCommand(SkipDisplay);
                RunSync(setSkipCommand);
            }
            
            if(viewModel.AutomaticallyAdvance != AutomaticallyAdvance)
            {
                var setAutoAdvanceCommand = viewModel.GetSetAutomaticallyAdvanceCommand(AutomaticallyAdvance);
                RunSync(setAutoAdvanceCommand);
            }
            
            if (viewModel.ShowMessageValue.BuildingValue != ShowMessage)
            {
                var setShowMessageCommand = viewModel.GetSetShowMessageCommand(ShowMessage);
                RunSync(setShowMessageCommand);
            }

            if (viewModel.TimeoutValue.BuildingValue != EnableMessageTimeout)
            {
                var setTimeoutCommand = viewModel.GetSetTimeoutCommand(EnableMessageTimeout);
                RunSync(setTimeoutCommand);
            }

            // Uses IsEqualWithinTolerance with its default tolerance, so near-identical durations
            // count as unchanged and the set command is skipped.
            if (!viewModel.TimeoutDurationValue.BuildingValue.IsEqualWithinTolerance(TimeoutDuration))
            {
                var setTimeoutDurationCommand = viewModel.GetSetTimeoutDurationCommand(TimeoutDuration);
                RunSync(setTimeoutDurationCommand);
            }
        }

        return genericViewModel is not null;
    }

    protected override TCmd OnGetCommandFromThis()
    {
        throw new NotImplementedException();
    }
}
