using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Grouping command to run a play toy, optionally with all subsequent play toys.
    /// 
    /// This was changed to a grouping command because when the play toy is more than a simple case of
    /// SetActivePlayToyCommand - like setting target, calling OnLeaving on a tool, etc. - this caused
    /// OnRedo and OnUndo calls that were inconsistent with expectations, because the SetActivePlayToyCommand
    /// was also stored in the command stack separately.
    /// 
    /// The commands that are executed are accumulated and saved in this grouping command.  Doing it this way
    /// also holds up better if a play toy calls SetActivePlayToy instead of returning a nested command.
    /// </summary>
    public class RunPlayToyCommand : CommandBase
    {
        private readonly PlayToy _toyToPlay;
        private readonly bool _playJustThisToy;
        public override Exception CanExecuteException => null;

        private readonly List<ICommandBase> _executedCommands = new List<ICommandBase>();

        public RunPlayToyCommand(IFacade facade, PlayToy toyToPlay, bool playJustThisToy) : base(facade)
        {
            _toyToPlay = toyToPlay;
            _playJustThisToy = playJustThisToy;
        }

        public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;
        public override bool IsCancelable => true;

        /// <summary>
        /// Plays from the given toy: just that toy, or onward until a toy needs user interaction,
        /// playback stops or the list runs out.
        /// </summary>
        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            var playToysManager = Facade.PlayToysManager;
            var currentPlayToy = _toyToPlay;
            try
            {
                var exitLoop = false;
                while (!exitLoop)
                {

                    var subCommand = new SetActivePlayToyCommand(Facade, currentPlayToy);

                    try
                    {
                        DoNestedCommand(subCommand, cancelToken);
                        Facade.DemandSweep();
                    }
                    catch (Exception)
                    {
                        // Playback state is reset before rethrowing, so the manager is not left
                        // marked as playing after an exception.
                        playToysManager.PlaybackInProgress = false;
                        playToysManager.CurrentlyPlayingToy = null;
                        RequestDirtSweep();
                        throw;
                    }
                    // A cancelled or failed step is not recorded. Every step already played in
                    // this run is undone, newest first, so the run leaves no partial effect.
                    if (cancelToken.IsCancellationRequested || !subCommand.LastResult)
                    {
                        ReverseAndUndoCommands();
                        LastResult = false;
                        return;
                    }
                    // Only successful steps are kept; Undo and Redo replay exactly these.
                    _executedCommands.Add(subCommand);

                    // Taken for the toy just played, before currentPlayToy advances, so the
                    // auto-advance check below refers to that toy.
                    var viewModel = (IPlayToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(currentPlayToy);

                    // The next toy is read from the manager, whose active toy the nested command
                    // has just changed.
                    if (!_playJustThisToy)
                        currentPlayToy = playToysManager.GetNextUnskippedPlayToy();

                    if (_playJustThisToy || currentPlayToy == null)
                        break;

                    // We want to be able to play all toys without having to manually play each toy if there is not something needing user interaction at any step.
                    // Interactive play toys are specified with AutomaticallyAdvance = false
                    var exitedLoopBeforeSweeping = viewModel == null || !viewModel.AutomaticallyAdvance;
                    // The loop goes on only while playback is in progress and the toy just played
                    // advances automatically. A null view model also stops it.
                    exitLoop = exitedLoopBeforeSweeping || !playToysManager.PlaybackInProgress;
                }
            }
            finally
            {
                // Null could also mean the play bundle ended
                if (currentPlayToy == null)
                    playToysManager.PlaybackInProgress = false;

                // Runs on every exit path, including the early return and a rethrown exception.
                RequestDirtSweep();
            }
        }

        public override void Undo()
        {
            ReverseAndUndoCommands();
            RequestDirtSweep();
        }

        public override void Redo()
        {
            _executedCommands.Reverse();

            foreach (var nestedCommand in _executedCommands)
                nestedCommand.Redo();
            RequestDirtSweep();
        }

        private void ReverseAndUndoCommands()
        {
            _executedCommands.Reverse();

            foreach (var nestedCommand in _executedCommands)
                nestedCommand.Undo();
        }
        
        public override string Description { get => Strings.Play_Action; set { } }
    }
}
