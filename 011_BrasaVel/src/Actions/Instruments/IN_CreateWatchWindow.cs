/*
 * Creates a watch window for one instrument and a list of items projected to it, then outputs the
 * new window. Inputs are parsed into projection targets and an Instrument, and an
 * AddWatchWindowToyCommand is built from them. After the command runs, the view model of the first
 * new item becomes the output.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;

namespace BrasaVel.Actions.Instruments;

[Category("Instruments")]
[ExposeToScripting(Description = "Creates a Watch Window.")]
public class IN_CreateWatchWindow : ScriptingCommandWithFacade<AddWatchWindowToyCommand>
{
    public IN_CreateWatchWindow()
    {
    }

    public IN_CreateWatchWindow(List<string> itemsToProject, string instrument)
    {
        ItemsToWatch = itemsToProject;
        InstrumentToWatch = instrument;
    }

    [ListInput("Item(s) to watch.", typeof(string), typeof(IProjectionTarget), mappedArgument: nameof(AddWatchWindowToyCommand.ProjectTo))]
    [CanBeNull]
    public List<string> ItemsToWatch { get; set; }

    [ToyInput("The Instrument to watch.", typeof(Instrument), mappedArgument: nameof(AddWatchWindowToyCommand.Instrument))]
    [CanBeNull]
    public string InstrumentToWatch { get; set; }

    [Output("Newly created Watch Window.", typeof(WatchWindowToyViewModel))]
    public IN_Data? NewWatchWindow{ get; private set; }

    protected override AddWatchWindowToyCommand? OnGetCommandFromThis()
    {
        // Each name in ItemsToWatch is resolved to an IProjectionTarget; the instrument name is
        // resolved separately.
        InputValidator.Parse(() => ItemsToWatch, out List<IProjectionTarget> toysToWatch);
        InputValidator.Parse(() => InstrumentToWatch, out Instrument instrumentToWatchResolved);
        return new AddWatchWindowToyCommand(toysToWatch, instrumentToWatchResolved, CurrentFacade);
    }

    protected override void HarvestResults()
    {
        // No command was built or run, so NewWatchWindow stays null.
        if (_command == null)
        {
            return;
        }
        // Only the first new item is reported, and its data is wrapped through the facade's view
        // model manager.
        NewWatchWindow = new IN_Data(_command.Facade.ViewModelManager.ViewModelForToy(_command.FirstNewCubbyCreated!.Data!));
    }
}
