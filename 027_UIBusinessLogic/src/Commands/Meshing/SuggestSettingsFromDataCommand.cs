/*
 * Lets the MeshMaker derive its own average edge length and smallest hole diameter from its input
 * data, as an undoable command. Do snapshots both settings, runs DetermineSettingsFromData with
 * the cancellation token and snapshots them again afterward. Undo writes the first snapshot back
 * and Redo writes the second, so Redo does not rerun the analysis. Each path ends by refreshing
 * the toy's view model, if any, and marking the toy dirty before requesting a sweep.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing;

public class SuggestSettingsFromDataCommand : CommandBase
{
    public override Exception? CanExecuteException => _toy.Locked
           ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
           : null;

    private readonly MeshMaker _toy;

    /// <summary>
    /// Only these two settings are captured, so Undo and Redo restore nothing else.
    /// </summary>
    private double _newEdgeValue, _oldEdgeValue;
    private double _newHoleValue, _oldHoleValue;

    public SuggestSettingsFromDataCommand(IFacade facade, MeshMaker toy)
        : base(facade)
    {
        _toy = toy;
    }

    public override IProgressDialogBehavior ProgressDialogBehavior =>
        base.ProgressDialogBehavior
            .ShowsDialogImmediately();

    public override bool IsCancelable => true;

    public override void Do(CancellationToken cancelToken = default)
    {
        _oldEdgeValue = _toy.Settings.GeneratorSettings.AverageEdgeLength;
        _oldHoleValue = _toy.Settings.GeneratorSettings.SmallestHoleDiameter;

        bool success = false;

        // Any exception from the analysis, including one raised through the cancellation token, is
        // replaced by a CommandFailureException with a fixed message. A false result is reported
        // the same way.
        try
        {
            success = _toy.DetermineSettingsFromData(cancelToken);
        }
        catch (Exception)
        {
            throw new CommandFailureException("Unable to determine appropriate settings from the available input data.");
        }

        if (!success)
            throw new CommandFailureException("Unable to determine appropriate settings from the available input data.");

        // The new values are read back from the settings because DetermineSettingsFromData returns
        // only a success flag.
        _newEdgeValue = _toy.Settings.GeneratorSettings.AverageEdgeLength;
        _newHoleValue = _toy.Settings.GeneratorSettings.SmallestHoleDiameter;


        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override void Undo()
    {
        _toy.Settings.GeneratorSettings.AverageEdgeLength = _oldEdgeValue;
        _toy.Settings.GeneratorSettings.SmallestHoleDiameter = _oldHoleValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    /// <summary>
    /// Redo replays the values recorded by Do instead of calling Do, so it works without the input
    /// data being analysed again.
    /// </summary>
    public override void Redo()
    {
        _toy.Settings.GeneratorSettings.AverageEdgeLength = _newEdgeValue;
        _toy.Settings.GeneratorSettings.SmallestHoleDiameter = _newHoleValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override string Description
    {
        get => PropertyStrings.SetFromData;
        set { }
    }
}
