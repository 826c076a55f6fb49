/*
 * Makes an edit of one MeshMaker's ReduceMaxDeviation setting undoable. Do stores the prior
 * deviation, applies the new one, refreshes the toy's view model if present and marks the toy
 * dirty before requesting a sweep. Undo reapplies the stored deviation through the same steps.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing;

public class SetReduceMaxDeviationCommand : CommandBase
{
    public override Exception? CanExecuteException => _toy.Locked
           ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
           : null;

    private readonly MeshMaker _toy;
    private readonly double _newValue;
    /// <summary>
    /// Not readonly because Do assigns it; before any Do it is 0.0.
    /// </summary>
    private double _oldValue;

    public SetReduceMaxDeviationCommand(IFacade facade, MeshMaker toy, double newVal)
        : base(facade)
    {
        _toy = toy;
        _newValue = newVal;
    }

    public override IProgressDialogBehavior ProgressDialogBehavior =>
        base.ProgressDialogBehavior
            .ShowsDialogImmediately();

    public override bool IsCancelable => true;

    public override void Do(CancellationToken cancelToken = default)
    {
        // Capturing before writing matters: reversing these two lines would make Undo restore the
        // new value instead of the old.
        _oldValue = _toy.Settings.GeneratorSettings.ReduceMaxDeviation;
        _toy.Settings.GeneratorSettings.ReduceMaxDeviation = _newValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        // Both the dirty mark and the sweep request go through the static Building.ComputeEngine
        // rather than the facade.
        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override void Undo()
    {
        _toy.Settings.GeneratorSettings.ReduceMaxDeviation = _oldValue;
        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override string Description
    {
        get => CommandStrings.SetReduceMaxDeviation;
        set { }
    }
}
