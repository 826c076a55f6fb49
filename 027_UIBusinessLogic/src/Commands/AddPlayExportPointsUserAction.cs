/*
 * Offers a play-list action that exports points to CSV. It wires exportability checks, its own
 * command and a target-selection step into the shared input-bucket flow. The static method lists
 * the entry, and the overrides decide per toy whether the selection can feed the new play toy.
 */
using System.Linq;
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Models.QDAS;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using UI.BusinessLogic.Prompting.Steps;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Logging;
using GARSALIA.Core;

namespace UI.BusinessLogic.Commands;

public class AddPlayExportPointsUserAction : AddPlayInputBucketUserAction<PlayExportPoints>
{
    public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList,
        List<ICubbyViewModel> _, List<IToyViewModel> toyVms,
        List<Toy> __)
    {
        // Any needs just one exportable view model to list the entry, but BuildCommand and
        // CanExecute require every context toy to pass CanBeInputForPlayToy. A selection of one
        // exportable and one non-exportable toy therefore shows the entry but cannot run it, and
        // an empty list adds nothing.
        if (toyVms.Any(ExportableThingsFactory.IsThingExportable))
        {
            actionList.Add( new AddPlayExportPointsUserAction(facade) );
        }
    }

    public AddPlayExportPointsUserAction(IFacade facade, Func<string> menuName = null, bool fromSelection = true, Toy parent = null) : base(facade, menuName, fromSelection, parent)
    {

    }

    protected override bool CanBeInputForPlayToy(Toy toy)
    {
        return ExportableThingsFactory.IsThingExportable(Facade.ViewModelManager.ViewModelForToy(toy));
    }

    protected override ICommandBase CommandFromSelection(List<Toy> selectedToys)
    {
        return new AddInputsToNewPlayExportPointsToyCommand( Facade, selectedToys, TargetParent, IndexToAdd);

    }

    protected override SelectTargetsForPlayInputBucketStep<PlayExportPoints> GetSelectTargetsStep(IFacade facade,
		ToyHolder<PlayExportPoints> holder)
    {
	    return new SelectTargetsForPlayExportPointsStep(facade, holder);
    }

    protected override string PlayToyLabel => Strings.Export_Points_To_Csv;

    protected override Type LogSingleCommandToScriptRecorder => typeof(AddPlayToyCommand<PlayExportPoints>);
}
