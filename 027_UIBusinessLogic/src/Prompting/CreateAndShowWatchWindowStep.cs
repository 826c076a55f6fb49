/*
 * On begin, adds a watch-window toy for the shared projection targets and the instrument now in
 * the holder. The window is then shown only if that instrument's view model reports it is
 * connected.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting;

public class CreateAndShowWatchWindowStep : PromptStepBase
{
	private readonly List<IProjectionTarget> _projectionHolder;
	private readonly ToyHolder<Instrument> _instrumentHolder;

	public CreateAndShowWatchWindowStep(IFacade facade, List<IProjectionTarget> projectionHolder, ToyHolder<Instrument> instHolder) : base(facade)
	{
		_projectionHolder = projectionHolder;
		_instrumentHolder = instHolder;
	}

	protected override IPromptStep OnMakeCopy()
	{
		return new CreateAndShowWatchWindowStep(Facade, _projectionHolder, _instrumentHolder);
	}

	protected override void OnBegin()
	{
		// The instrument is read from the holder when the step begins, so an earlier step can fill
		// it in. It may still be null here.
		var watchWindow = new AddWatchWindowToyCommand(_projectionHolder, _instrumentHolder.Toy, Facade);
		watchWindow.Run().Wait();
		// A null instrument, or a view model of another type, leaves the window added but not
		// shown.
		var inst = _instrumentHolder.Toy?.GetViewModel(Facade) as IInstrumentToyViewModel;
		if (inst != null)
		{
			if (inst.Connected)
			{
				WatchWindowManager.Show(watchWindow.NewToy, Facade);
			}
		}
	}
}
