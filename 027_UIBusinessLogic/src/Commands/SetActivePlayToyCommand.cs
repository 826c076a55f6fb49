using System;
using System.Threading;
using GARSALIA.Data.Framework;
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
	/// Command to set a given play toy active.
	/// 
	/// Generally, the active play toy is the next one in the play bundle.
	/// 
	/// This command causes both the play toy that is in play mode
	/// to leave "playback" mode, and the new play toy to enter "playback" mode.
	/// 
	/// In practice, this means calling OnLeaving on the current play toy
	/// and the MasterPlay method on the new play toy to give it a chance to
	/// take some sort of action to kick off its playback.  For instance,
	/// the measurement tool uses this to move the instrument to the set target.
	/// </summary>
	public class SetActivePlayToyCommand : CommandBase
	{
		private ICommandBase _leavingOldCmd;
		private ICommandBase _setTgtCmd;
		private ICommandBase _masterPlayNewCmd;
		private ICommandBase _leavingNewCmd;
        private PlayToy _previousPlayToy;

        public override Exception CanExecuteException => null;
        public PlayToy NewPlayToy { get; }
        public bool AlreadyDone { get; set; } = false;
		public bool RunCmd { get; set; }

		public override IProgressDialogBehavior ProgressDialogBehavior => DoNotShowProgressDialog.Instance;
		public override bool IsCancelable => true;

		public SetActivePlayToyCommand(IFacade facade, PlayToy newPlayToy, bool runCmd = true) : base(facade)
		{
			NewPlayToy = newPlayToy;
			RunCmd = runCmd;
		}

		public override void Do(CancellationToken cancelToken = new CancellationToken())
		{
			// A command already marked done returns at once, so its nested commands are not run
			// again.
			if (AlreadyDone)
			{
				return;
			}

            var playToysManager = Facade.PlayToysManager;

			// remember for undoing
			_previousPlayToy = playToysManager.ActivePlayToy;

            // End the currently active command, if any.
			_leavingOldCmd = (Facade.ViewModelManager.ViewModelForToy(_previousPlayToy) as IPlayToyViewModel)?.OnLeaving?.Invoke();
			// The old toy's leaving command runs first. If it is cancelled or fails, nothing else
			// changes and the previous toy stays active.
			if (_leavingOldCmd != null)
			{
                DoNestedCommand(_leavingOldCmd, cancelToken);
			}

			if (_leavingOldCmd != null)
			{
				if (cancelToken.IsCancellationRequested || !_leavingOldCmd.LastResult)
				{
					LastResult = false;
					return;
				}
			}

			// If we don't have a play toy selected, go ahead and select the active hud.  This is for play measurement bundles,
			// when no affected play toys are active.
			if (RunCmd && NewPlayToy == null)
			{
				// With no new toy, the primary hud's toy becomes the measurement target without
				// running an instrument command. That toy may be null when there is no primary
				// hud.
				_setTgtCmd = new SetMeasurementTargetCommand(Facade, Facade.InstManager.PrimaryHudModel?.Toy, null);
				DoNestedCommand(_setTgtCmd, cancelToken);
			}

			playToysManager.SetActivePlayToy(NewPlayToy);
			// If the manager did not accept the new toy, nothing is played and LastResult is left
			// unchanged.
			if (playToysManager.ActivePlayToy != NewPlayToy)
				return;

            var viewModel = (IPlayToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(NewPlayToy);

            // MasterPlay the new one
			if (RunCmd && viewModel != null)
			{
                // Start the new command.
				_masterPlayNewCmd = viewModel?.MasterPlay();
				if (_masterPlayNewCmd != null)
				{

                    // CurrentlyPlayingToy is set only while MasterPlay runs.
                    playToysManager.CurrentlyPlayingToy = NewPlayToy;

					DoNestedCommand(_masterPlayNewCmd, cancelToken);
                    playToysManager.CurrentlyPlayingToy = null;

					if (cancelToken.IsCancellationRequested || !_masterPlayNewCmd.LastResult)
                    {
						// A failed or cancelled MasterPlay restores the previous active toy, then
						// undoes the target and leaving steps, newest first.
						playToysManager.SetActivePlayToy(_previousPlayToy);
						_setTgtCmd?.Undo();
						_leavingOldCmd?.Undo();
						LastResult = false;
						return;
					}
				}
			}

			RequestDirtSweep();
		}


		/// <summary>
		/// Undo order: the new toy's leaving command, then the steps of Do in reverse, and
		/// restoring the previous active toy last.
		/// </summary>
		public override void Undo()
		{
            // Notify the new active play toy it will leave.
            _leavingNewCmd = (Facade.ViewModelManager.ViewModelForToy(NewPlayToy) as IPlayToyViewModel)?.OnLeaving?.Invoke();
			if (_leavingNewCmd != null)
			{
                DoNestedCommand(_leavingNewCmd, System.Threading.CancellationToken.None);
			}

			// At this point, the active play toy is the new one.  We want to undo the new one, then the old one, then set the old one active.

			_masterPlayNewCmd?.Undo();
			_setTgtCmd?.Undo();
			_leavingOldCmd?.Undo();
			
			Facade.PlayToysManager.SetActivePlayToy(_previousPlayToy);

			RequestDirtSweep();
		}

		public override void Redo()
		{
			// The old toy's leaving command is built and run afresh here rather than redoing the
			// stored one.
			Facade.PlayToysManager.SetActivePlayToy(NewPlayToy);
            // Notify the old play toy that is will leave again.
            _leavingOldCmd = (Facade.ViewModelManager.ViewModelForToy(_previousPlayToy) as IPlayToyViewModel)?.OnLeaving?.Invoke();
            if (_leavingOldCmd != null)
            {
                DoNestedCommand(_leavingOldCmd, System.Threading.CancellationToken.None);
			}

            // Same order as original "Do".
			_setTgtCmd?.Redo();
			_masterPlayNewCmd?.Redo();
			// Cancels the leaving command that Undo issued for the new toy.
			_leavingNewCmd?.Undo();

			RequestDirtSweep();
		}

		public override string Description
		{
            get
            {
                // Null when MasterPlay produced no command.
                if (NewPlayToy == null)
                    return CommandStrings.ClearActiveAction;
                return _masterPlayNewCmd?.Description;
            }
			set {} 
		}
	}
}
