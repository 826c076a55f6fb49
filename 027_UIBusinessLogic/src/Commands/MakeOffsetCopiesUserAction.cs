/*
 * Opens the offset-copies dialog for one selected physical item. The context hook and
 * GetDesiredToy both use CanMakeOffsetCopy to exclude CAD features, CAD models and CAD curves.
 * GetDesiredToy also requires exactly one context item that is a valid PhysicalToy, and CanExecute
 * is simply whether it found one. OnExecute seeds the dialog with that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands.Thing;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class MakeOffsetCopiesUserAction : UserAction, IMenuUserAction
{
	public MakeOffsetCopiesUserAction(IFacade facade) : base(facade)
	{
	}

	public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> _, List<IToyViewModel> __, List<Toy> toys)
	{
		if (toys.Count == 1 && CanMakeOffsetCopy((PhysicalToy)toys[0]))
		{
			actionList.Add(new MakeOffsetCopiesUserAction(facade));
		}
	}

	protected override async Task OnExecute()
	{
		// The parent for the copies is derived from the first context cubby only.
		MakeOffsetCopiesViewModel makeOffsetCopiesViewModel = new MakeOffsetCopiesViewModel(Facade, DuplicateToyAndViewModelCommand.GetParentForDuplicate(Facade, ContextCubbies.First()), false);
		makeOffsetCopiesViewModel.SetToy(GetDesiredToy());
		await makeOffsetCopiesViewModel.Show();
	}

	protected override bool CanExecute()
	{
		return GetDesiredToy() != null;
	}

	private PhysicalToy GetDesiredToy()
	{
		List<Toy> list = ContextToys; if (list.Count != 1) return null;
		if (!(list[0] is PhysicalToy physicalToy)) return null;
		if (!physicalToy.Valid) return null;
		if (!CanMakeOffsetCopy(physicalToy)) return null;
		return physicalToy;
	}

	/// <summary>
	/// Exclusion is by runtime type alone, with no Valid check here. For example, a CADCurveToy
	/// gives false and any other PhysicalToy gives true.
	/// </summary>
	public static bool CanMakeOffsetCopy(PhysicalToy physicalToy)
	{
		if (physicalToy is CADFeatureToy or CADToy or CADCurveToy)
		{
			return false;
		}
		return true;
	}

	public override string MenuTitle => Strings.MakeOffsetCopies;
}
