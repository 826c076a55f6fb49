/*
 * Adds a play toy that iterates over the RPS points of an alignment. The prompt is skipped when
 * the building holds exactly one feature-point alignment.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Prompting;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Geometry;


namespace UI.BusinessLogic.Commands;


public class AddPlayIterateRpsFromPromptUserAction : AddPlayToyWithDataFromPromptUserAction<PlayIterateRpsPoints, Alignment>
{
	/// <summary>
	/// Only unlocked alignments whose behavior is AlignmentFeaturePoints can be picked in the
	/// prompt.
	/// </summary>
	public AddPlayIterateRpsFromPromptUserAction(IFacade facade) : base(facade, () => Strings.Iterate_over_RPS_Points, () => Strings.Select_the_RPS_Alignment, () => Strings.Iterate_over_RPS_Points,
		toy => !toy.Locked && toy is Alignment a && a.Behavior is AlignmentFeaturePoints)
	{
	}

	protected override async Task OnExecute()
	{
		var alignments  = Facade.Building.DataNode.GetChildToysOfTypeAndDrillContainers<Alignment>().Where(a => a.Behavior is AlignmentFeaturePoints).ToList();

		// With one match, the command is built and run straight into the active play list. With
		// none or several, the base prompt lets the user choose.
		if (alignments.Count == 1)
		{
			var command = new AddPlayToyWithDataCommand<PlayIterateRpsPoints, Alignment>(
				Facade,
				Strings.Iterate_over_RPS_Points, 
				Facade.PlayToysManager.ActivePlayList,
				alignments.First(),
				string.Format(Strings.Add_0_Action, Strings.Iterate_over_RPS_Points));

			await command.Run();
		}
		else
		{
			await base.OnExecute();
		}
	}
}
