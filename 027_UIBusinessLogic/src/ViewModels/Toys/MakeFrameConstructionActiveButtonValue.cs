/*
 * Offers a button that sets a frame construction's frame as the working frame. It is enabled only
 * while the construction is unlocked and its actual or computed nominal frame is valid. On
 * execute, the actual, nominal and computed nominal frames that exist are wrapped as view models,
 * and the invalid ones are dropped. AmbiguityResolver then picks one, and a SetWorkingFrameCommand
 * runs on that frame's toy.
 */
using System;
using UI.Interfaces.Data;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Commands.Base;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.BusinessLogic.ViewModels.Base;
using GARSALIA.Data.Metrology;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
	/// <summary>
	/// Make Frame Construction Active Button
	/// </summary>
	public class MakeFrameConstructionActiveButtonValue : ButtonValue
	{
		private Construction _frameConstruction;
		private IFacade _facade;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="facade"></param>
		/// <param name="frameConstruction"></param>
		public MakeFrameConstructionActiveButtonValue(IFacade facade, Construction frameConstruction) : base(() => PropertyStrings.Make_Active, () => Strings.Make_Active_Frame, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
		{
			_facade = facade;
			_frameConstruction = frameConstruction;
			// The plain nominal frame is not consulted here, although GetOutputFrameToyViewModels
			// can offer it.
			EnabledCheck = () => !_frameConstruction.Locked &&
				((((FrameToy)(object)_frameConstruction.GetActual())?.Valid ?? false) || (((FrameToy)(object)_frameConstruction.GetComputedNominal())?.Valid ?? false));
		}

		/// <summary>
		/// Execute Command
		/// </summary>
		public override IAsyncCommand ExecuteCommand
		{
			get
			{
				// Built once on first access and cached; its can-execute follows IsEnabled.
				if (_executeCommand == null)
				{
					_executeCommand = new AsyncDelegateCommand(async _ =>
						{
							FrameToyViewModel resolvedConversion = (await AmbiguityResolver.Solve(GetOutputFrameToyViewModels(), false)) as FrameToyViewModel;
							// A null result from Solve, or a choice that is not a
							// FrameToyViewModel, skips the command.
							if (resolvedConversion != null)
							{
								SetWorkingFrameCommand command = new SetWorkingFrameCommand(_facade, resolvedConversion.Toy);
								await command.Run();
							}
						}, _ => IsEnabled);
				}

				return _executeCommand;
			}
		}

		private List<FrameToyViewModel> GetOutputFrameToyViewModels()
		{
			List<FrameToyViewModel> list = new List<FrameToyViewModel>();
			if ((_frameConstruction.GetActual() as FrameToy) is FrameToy actual)
			{
				list.Add((FrameToyViewModel)_facade.ViewModelManager.WaitForToyToBeWrapped(actual));
			}

			if ((_frameConstruction.GetNominal() as FrameToy) is FrameToy nominal)
			{
				list.Add((FrameToyViewModel)_facade.ViewModelManager.WaitForToyToBeWrapped(nominal));
			}

			if ((_frameConstruction.GetComputedNominal() as FrameToy) is FrameToy computedNominal)
			{
				list.Add((FrameToyViewModel)_facade.ViewModelManager.WaitForToyToBeWrapped(computedNominal));
			}

			// Validity is filtered only after wrapping, so the returned list can be empty.
			return list.Where(t => t.Toy.Valid).ToList();
		}
	}
}
