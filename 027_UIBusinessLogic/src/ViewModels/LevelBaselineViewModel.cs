/*
 * A dialog view model for editing a level's X and Y baseline. Load starts an OperationGrouper that
 * captures all commands, so each edit runs at once on LevelVm. Apply accepts them as one
 * SetLevelBaseline operation, and Cancel reverts them; both close the window. Reset sets a
 * non-zero baseline back to 0, and Capture copies the level's current true X and Y readings into
 * the baseline.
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

namespace UI.BusinessLogic.ViewModels
{
	public class LevelBaselineViewModel : ViewBoss
	{
		public override void ProcessorRefresh()
		{
			// Reset creates a new command on each read, so raising its change makes the UI
			// re-evaluate whether it can run.
			RaisePropertyChanged(nameof(Reset));
			base.ProcessorRefresh();
		}
		
		public LevelBaselineViewModel(IFacade facade, LevelViewModel levelVm) : base(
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

		private IntValue _baselineX;
		[Refreshable]
		public IntValue BaselineX
		{
			// The label delegate reads LevelVm.LabelLevelX each time the label is shown, so it
			// follows the level's own text.
			get { return _baselineX ?? (_baselineX = new IntValue(()=> Facade, ()=> LevelVm.LabelLevelX, DisplayPropertyTooltip.None, false)
			{
				DataSource = ()=> LevelVm.BaselineX,
				OnUserChanged= ()=> new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.BaselineX), BaselineX.DisplayValue)
				{
					ExtraRefreshAction = () =>
					{
						// Refreshes the level and re-reads Reset, since Reset is enabled only
						// while a baseline is non-zero.
						LevelVm.ProcessorRefresh();
						RaisePropertyChanged(nameof(Reset));
					}
				},
			}); }
		}
		
		private IntValue _baselineY;
		[Refreshable]
		public IntValue BaselineY
		{
			get { return _baselineY ?? (_baselineY = new IntValue(()=> Facade, ()=> LevelVm.LabelLevelY, DisplayPropertyTooltip.None, false)
			{
				DataSource = ()=> LevelVm.BaselineY,
				OnUserChanged= ()=> new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.BaselineY), BaselineY.DisplayValue)
				{
					ExtraRefreshAction = () =>
					{
						LevelVm.ProcessorRefresh();
						RaisePropertyChanged(nameof(Reset));
					}
				},
			}); }
		}

		public ICommand Apply => new Prism.Commands.DelegateCommand(async () =>
		{
			await _opGrouper.Accept(AcceptAction.WrapCommands(UI.Localization.CommandStrings.SetLevelBaseline));
			ForceClose();
		});
		
		public ICommand Reset => new Prism.Commands.DelegateCommand(async () =>
		{
			// A baseline of 0 counts as reset, so only the axes that are not already 0 are
			// written.
			if (BaselineX.DisplayValue != 0)
			{
				BaselineX.DisplayValueIsInvalid = false;
				await new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.BaselineX), 0)
				{
					ExtraRefreshAction = () =>
					{
						LevelVm.ProcessorRefresh();
						ProcessorRefresh();
					}
				}.Run();
			}
			if (BaselineY.DisplayValue != 0)
			{
				// Clears the invalid flag so a rejected entry is not left marked after the reset.
				BaselineY.DisplayValueIsInvalid = false;
				await new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.BaselineY), 0)
				{
					ExtraRefreshAction = () =>
					{
						LevelVm.ProcessorRefresh();
						ProcessorRefresh();
					}
				}.Run();
			}
		}, () => BaselineY.DisplayValue != 0 || BaselineX.DisplayValue != 0);

		/// <summary>
		/// Capture always writes both axes, X and then Y, as two awaited commands, even when a
		/// value is unchanged.
		/// </summary>
		public ICommand Capture => new Prism.Commands.DelegateCommand(async () =>
		{
			await new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.BaselineX), LevelVm.TrueLevelX)
			{
				ExtraRefreshAction = () =>
				{
					LevelVm.ProcessorRefresh();
					ProcessorRefresh();
				}
			}.Run();
			await new SetPropertyOrFieldCommand(Facade, LevelVm.Yield(), nameof(LevelViewModel.BaselineY), LevelVm.TrueLevelY)
			{
				ExtraRefreshAction = () =>
				{
					LevelVm.ProcessorRefresh();
					ProcessorRefresh();
				}
			}.Run();
		});

		public ICommand Cancel => new Prism.Commands.DelegateCommand(async ()=>
		{
			// Reverts the commands captured since Load before the window closes.
			await _opGrouper.CancelChanges();
			ForceClose();
		});
	}
}
