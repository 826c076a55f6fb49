/*
 * A dialog view model for editing a level's warning and error alarm thresholds. Load starts an
 * OperationGrouper that captures all commands, so each edit runs at once on LevelVm as a
 * SetPropertyOrFieldCommand. Apply then accepts them as one grouped SetLevelAlarm operation, and
 * Cancel reverts them; both close the window. Reset writes the level's default thresholds back.
 * Validation keeps the warning below the error, and an error of zero skips the check.
 */
using System;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.BusinessLogic.Bindables.Instruments;
using PropertyStrings = UI.Localization.PropertyStrings;
using CommandStrings = UI.Localization.CommandStrings;

namespace UI.BusinessLogic.ViewModels
{
	public class LevelAlarmViewModel : ViewBoss
	{
		public override void ProcessorRefresh()
		{
			// Reset creates a new command on each read, so raising its change makes the UI re-read
			// it and re-evaluate whether it can run.
			RaisePropertyChanged(nameof(Reset));
			base.ProcessorRefresh();
		}
		
		public LevelAlarmViewModel(IFacade facade, LevelViewModel levelVm) : base(
			new WindowParameters(), null, true, true, true, true, facade)
		{
			LevelVm = levelVm;
		}

		public override void Load(IGarsaliaWindow window = null)
		{
			base.Load(window);
			// The null check stops repeated Load calls from starting a second grouper; Apply and
			// Cancel depend on Load having run.
			if (_opGrouper == null)
			{
				_opGrouper = OperationGrouper.CaptureAllCommands(Facade, LevelVm.ProcessorRefresh);
			}
		}

		public LevelViewModel LevelVm { get; }

		private OperationGrouper _opGrouper = null;

		private IntValue _warning;
		[Refreshable]
		public IntValue Warning
		{
			get { return _warning ?? (_warning = new IntValue(()=> Facade, ()=> Strings.Warning, DisplayPropertyTooltip.None, false)
			{
				DataSource = ()=> LevelVm.AlarmWarning,
				OnUserChanged = ()=> new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.AlarmWarning), Warning.DisplayValue)
				{
					ExtraRefreshAction = () =>
					{
						// After each edit the level is refreshed and Reset is re-read, since its
						// enabled state depends on the thresholds.
						LevelVm.ProcessorRefresh();
						RaisePropertyChanged(nameof(Reset));
					}
				},
				MinValue = 0,
				ValidChange = ValidWarningChange
			}); }
		}

		/// <summary>
		/// Example: with error 10, a warning of 10 or more is rejected; with error 0, any warning
		/// is accepted.
		/// </summary>
		private string ValidWarningChange(int arg)
		{
			if (arg >= LevelVm.AlarmError && LevelVm.AlarmError != 0) return CommandStrings.WarningThresholdCannotExceedError;
			return null;
		}
		
		private IntValue _error;
		[Refreshable]
		public IntValue Error
		{
			get { return _error ?? (_error = new IntValue(()=> Facade, ()=> PropertyStrings.Error, DisplayPropertyTooltip.None, false)
			{
				DataSource = ()=> LevelVm.AlarmError,
				OnUserChanged = ()=> new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.AlarmError), Error.DisplayValue)
				{
					ExtraRefreshAction = () =>
					{
						LevelVm.ProcessorRefresh();
						RaisePropertyChanged(nameof(Reset));
					}
				},
				MinValue = 0,
				ValidChange = ValidErrorChange
			}); }
		}

		private string ValidErrorChange(int arg)
		{
			// Example: with warning 5, an error of 5 is rejected and 6 is accepted; an error of 0
			// is always accepted.
			if (arg <= LevelVm.AlarmWarning && arg != 0) return CommandStrings.WarningThresholdCannotExceedError;
			return null;
		}

		public ICommand Apply => new Prism.Commands.DelegateCommand(async () =>
		{
			// Accepting the grouped commands makes all threshold edits from this dialog one
			// operation.
			await _opGrouper.Accept(AcceptAction.WrapCommands(CommandStrings.SetLevelAlarm));
			ForceClose();
		});
		
		/// <summary>
		/// Each threshold that differs from its default is set back by its own awaited command,
		/// error first and then warning.
		/// </summary>
		public ICommand Reset => new Prism.Commands.DelegateCommand(async () =>
		{
			if (Error.DisplayValue != LevelVm.DefaultErrorThreshold)
			{
				// Clears the invalid flag so a rejected entry is no longer marked once the default
				// is written.
				Error.DisplayValueIsInvalid = false;
				await new SetPropertyOrFieldCommand(Facade,LevelVm.Yield(), nameof(LevelViewModel.AlarmError), LevelVm.DefaultErrorThreshold)
				{
					ExtraRefreshAction = () =>
					{
						LevelVm.ProcessorRefresh();
						ProcessorRefresh();
					}
				}.Run();
			}
			if (Warning.DisplayValue != LevelVm.DefaultWarningThreshold)
			{
				Warning.DisplayValueIsInvalid = false;
				await new SetPropertyOrFieldCommand(Facade,LevelVm.Yield(), nameof(LevelViewModel.AlarmWarning), LevelVm.DefaultWarningThreshold)
				{
					ExtraRefreshAction = () =>
					{
						LevelVm.ProcessorRefresh();
						ProcessorRefresh();
					}
				}.Run();
			}
		}, () => Warning.DisplayValue != LevelVm.DefaultWarningThreshold ||  Error.DisplayValue != LevelVm.DefaultErrorThreshold);

		public ICommand Cancel => new Prism.Commands.DelegateCommand(async ()=>
		{
			// Reverts the commands captured since Load before the window closes.
			await _opGrouper.CancelChanges();
			ForceClose();
		});
	}
}
