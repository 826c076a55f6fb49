/*
 * Saves a watch window that references each projection target and is tied to an instrument. Do
 * adds the toy to the building with an undo entry and puts a new cubby for every target into its
 * reference bucket. It then sets the instrument and waits for the view model, so the display is
 * initialized for the targets. GroupType reports Watch_Window for grouping through
 * ICreateFeatureThatMightNeedToBeGrouped.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using System;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using UI.Localization;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
	public class AddWatchWindowToyCommand : CommandWithToyResult<WatchWindowToy>, ICreateFeatureThatMightNeedToBeGrouped
	{
		public override Exception CanExecuteException { get { return null; } }

		public IEnumerable<IProjectionTarget> ProjectTo { get; set; }
		public Instrument Instrument { get; private set; }

		public override string Description
		{
			get { return CommandStrings.Save_Watch_Window; }
			set { }
		}

		public AddWatchWindowToyCommand(IEnumerable<IProjectionTarget> projectTo, Instrument inst, IFacade facade) : base(facade)
		{
			ProjectTo = projectTo;
			Instrument = inst;
		}

		public override void Do(CancellationToken cancelToken = default(CancellationToken))
		{
			var toy = new WatchWindowToy();
			var cubby = Facade.Building.AddWatchWindowToy(Strings.Watch_Window, toy)!;
			AddToUndo(cubby, cancelToken);

			var referenceBucket = toy.GetReferenceBucket();
			foreach (var target in ProjectTo)
			{
				// Each target is cast to Toy, and the cast throws for a target that is not one.
				var newCubby = new Cubby((Toy)target);
				referenceBucket.AddChild(newCubby);
			}
			toy.SetInstrument(Instrument);

			// Initialization runs after the references and the instrument are set, so the view
			// model sees both.
			var vm = (UI.BusinessLogic.ViewModels.Toys.WatchWindowToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(toy);
			vm.InitializeDisplayForProjectionTargets();

			RequestDirtSweep();
		}

		public GroupNodeName GroupType
		{
			get { return GroupNodeName.Watch_Window; }
		}
	}
}
