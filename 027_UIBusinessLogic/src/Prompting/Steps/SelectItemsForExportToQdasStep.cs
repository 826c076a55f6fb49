/*
 * Lets the user select several objects and, once a selection is made, opens the Q-DAS export
 * dialog with them. Each toy is selectable when ExportQDASCommand.IsValidChild accepts its view
 * model.
 */
using UI.BusinessLogic.Commands.FileOperations;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Models.QDAS;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using GARSALIA.Data.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.Prompting.Steps;

public class SelectItemsForExportToQdasStep : SelectionStep
{
	private readonly IFacade _facade;

	public SelectItemsForExportToQdasStep(IFacade facade)
		: base(facade, () => PromptingStrings.Select_Items_to_Export)
	{
		_facade = facade;
	}

	protected override IPromptStep OnMakeCopy() => new SelectItemsForExportToQdasStep(Facade);
	public override bool AllowMultipleSelection => true;
	public override SelectionManager.SelectionModes AllowedSelectionModes => SelectionManager.SelectionModes.Object;

	protected override bool IsSelectable(GARSALIA.Data.Framework.Toy toy)
	{
		return ExportQDASCommand.IsValidChild(Facade.ViewModelManager.ViewModelForToy(toy));
	}

	protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
	{
		var objVms = selectedObjects.Cast<IToyViewModel>().ToList();
		// An empty selection returns before any dialog is shown.
		if (objVms.Count == 0)
		{
			return null;
		}

		// Passes the default tolerances from the application settings profile. The out result is
		// discarded, so the step returns null however the dialog ends.
		ExportDialog.ShowAndExport(_facade, objVms, OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances, out _, true);

		return null;
	}
}
