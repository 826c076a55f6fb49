/*
 * Creates a scale bar toy and gives it its inputs. If cubbies were selected, they are handed to a
 * copy command aimed at the scale bar's input bucket. Otherwise a play measurement target is
 * added, and the primary instrument's HUD toy is set to measure the new scale bar. When no parent
 * cubby is given, the parent defaults to the first holder of the building's data node. A dirt
 * sweep is requested at the end.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
	public class AddScaleBarCommand : CommandWithToyResult<ScaleBarToy>
	{
		public override Exception CanExecuteException { get { return null; } }
		public Cubby ParentCubby { get; set; }
		public List<Cubby> SelectedCubbies { get; }

		public AddScaleBarCommand(IFacade facade, List<Cubby> inputs = null, Cubby parentCubby = null) : base(facade)
		{
			ParentCubby = parentCubby;
			SelectedCubbies = inputs;
		}

		public override void Do(CancellationToken cancelToken = default(CancellationToken))
		{
			// ??= fills in the default only when no parent was given, and the assignment stays on
			// the instance for later calls.
			ParentCubby ??= Building.DataNode.GetToy().GetFirstHolderOfMe();
			var ParentToy = ParentCubby.GetToy();

			var newCubby = Building.AddScaleBar(ParentToy, CommandStrings.ScaleBar, new ScaleBarToy());
			AddToUndo(newCubby, cancelToken);

			var scaleBarToy = (ScaleBarToy)newCubby.GetToy();

			// If we have inputs to add, add them
			if (SelectedCubbies?.Any() ?? false)
			{
				// Reached only for a non-null, non-empty selection.
				var copyCommand = new CopyCommand(this.Facade, SelectedCubbies, scaleBarToy.GetInputBucket());
				DoNestedCommand(copyCommand, cancelToken);
			}
			else    // Otherwise, add play target and set target
			{
				var addPlayTragetCommand = new AddPlayMeasurementTargetCommand(Facade, scaleBarToy);
				DoNestedCommand(addPlayTragetCommand, cancelToken);

				var instVm = Facade.InstManager.PrimaryHudModel;
				// Without a primary HUD model, the play target is still added, but no instrument
				// is set to target the scale bar.
				if (instVm != null)
				{
					var setTargetCommand = new SetMeasurementTargetCommand(Facade,
						(Instrument)(instVm).GetToy(),
						scaleBarToy,
						true,
						false);
					DoNestedCommand(setTargetCommand, cancelToken);
				}
			}

			RequestDirtSweep();
		}

		public override string Description
		{
			get { return CommandStrings.Add_Scale_Bar; }
			set { }
		}
	}
}
