/*
 * Holds the message and timeout settings shared by play actions and pushes them onto a newly
 * created play toy. A concrete action fills the six settings through the attribute-mapped inputs
 * or the constructor, then calls CommonInit with the facade and the new toy. CommonInit waits for
 * the toy's view model and runs one synchronous command for each setting whose value differs from
 * what the view model already holds. ActionName is the only value read back, and it comes from the
 * view model's name. Subclasses build the add-toy command and apply their own settings after
 * CommonInit returns.
 */
using GARSALIA.Data.Metrology;
using System;
using System.CodeDom;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.BusinessLogic.Commands;

namespace BrasaVel.Actions.PlayActions;

public class IN_AddActionBase<TCmd,TPlayToy> : ScriptingCommandWithFacade<TCmd> where TCmd : class, UI.Interfaces.Commands.Base.ICommandBase where TPlayToy: PlayToy
{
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
    public double TimeoutDuration { get; set; } = 1;
    [Output("Name of play action")]
    public string ActionName { get; private set; }

    public IN_AddActionBase() { }

    public IN_AddActionBase(string messageText, bool skipDisplay, bool automaticallyAdvance, bool showMessage, bool enableMessageTimeout, double timeoutDuration) {
        MessageText               = messageText;
        SkipDisplay               = skipDisplay;
        AutomaticallyAdvance      = automaticallyAdvance;
        ShowMessage               = showMessage;
        EnableMessageTimeout      = enableMessageTimeout;
        TimeoutDuration           = timeoutDuration;
    }
    
    /// <summary>
    /// Returns true whenever any view model is found for the toy, even one that is not a
    /// PlayToyViewModel&lt;TPlayToy&gt;; in that case no setting is applied and ActionName stays
    /// unset. Callers treat false as an initialization failure.
    /// </summary>
    protected bool CommonInit(IFacade facade, TPlayToy playToy)
    {
        IToyViewModel genericViewModel = facade.ViewModelManager.WaitForToyToBeWrapped(playToy);

        if(genericViewModel is PlayToyViewModel<TPlayToy> viewModel)
        {
            ActionName = genericViewModel.Name.BuildingValue;

            // Null or whitespace text is skipped rather than written, so an empty MessageText
            // leaves whatever instruction text the toy already has.
            if(!string.IsNullOrWhiteSpace( MessageText ))
            {
                var setInstructionTextCommand = viewModel.GetSetInstructionTextCommand(MessageText);
                RunSync(setInstructionTextCommand);
            }

            // Each setting is compared first, so a command runs only when the value actually
            // changes; unchanged values produce no command.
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

            // Compares the doubles with IsEqualWithinTolerance at 1E-14 instead of ==, so a stored
            // 1.0 and a requested 1.0 from different arithmetic count as equal and no command
            // runs. isEnabled is true when the two durations match.
            bool isEnabled = viewModel.TimeoutDurationValue.BuildingValue.IsEqualWithinTolerance(TimeoutDuration, 1E-14, false);
            if (!isEnabled)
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
