/*
 * Holds the freeze-or-thaw choice of a frozen-state play step, restored from serialized data and
 * exposed read-only, while playing the step produces no command.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

//NOT USED
[Blur]
[Obsolete("No longer used.  Please use PlayFrozenStateViewModelWithInputBucket instead.")]
public partial class PlayFrozenStateViewModel : PlayToyWithDataViewModel<PlayFrozenState, MetrologyBuildingToy>
{
	private FreezeOrThawOption _freezeOrThaw;

	public FreezeOrThawOption FreezeOrThaw => _freezeOrThaw;

	public PlayFrozenStateViewModel(PlayFrozenState target, IFacade facade) : base(target, facade)
	{
	}

	/// <summary>
	/// The option is read after the base class has consumed its part of the stream.
	/// </summary>
	protected PlayFrozenStateViewModel(BlurSerializer s) : base(s)
	{
		_freezeOrThaw = s.Read<FreezeOrThawOption>();
	}

	/// <summary>
	/// Obsolete step: nothing to play.
	/// </summary>
	protected override ICommandBase GetPlay() => null;
}
