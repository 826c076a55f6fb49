/*
 * Makes the play toy behind the first context view model the active one.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
namespace UI.BusinessLogic.Commands;

public class PlayActionUserAction : UserAction
{
	private PlayToy _playToy;

	public PlayActionUserAction(IFacade facade) : base(facade)
	{
	}

	protected override bool CanExecute()
	{
		// CanExecute caches the play toy that OnExecute later passes to the command, so OnExecute
		// relies on this having run first. The cached value is null when there is no view model or
		// the first one is not a play toy view model.
		_playToy = ContextToyViewModels.FirstOrDefault() is IPlayToyViewModel vm ? (PlayToy)vm.GetToy() : null;
		return _playToy!=null;
	}

    protected override bool IsSupportedInSpcSampleContext => true;

    protected override async Task OnExecute()
	{
		var cmd = new SetActivePlayToyCommand(Facade, _playToy, true);
		await cmd.Run();
	}

    public override int Priority => 9;

	public override string MenuTitle => Strings.Play;

	public override string IconResource => "PlayToyTreeIcon";
}
