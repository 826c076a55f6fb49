/*
 * Wraps a change to one MeshMaker's ReduceMaxEdgeLength setting as an undoable command. Do and
 * Undo share one path: write a value, refresh the toy's view model when one is found, then mark
 * the toy dirty in the compute engine and request a sweep.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing;

public class SetMaxEdgeLengthCommand : CommandBase
{
    public override Exception? CanExecuteException => _toy.Locked
           ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
           : null;

    private readonly MeshMaker _toy;
    private readonly double _newValue;
    private double _oldValue;

    public SetMaxEdgeLengthCommand(IFacade facade, MeshMaker toy, double newVal)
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
        // The old value is read before the write so Undo can restore it. For example, old 2.0 and
        // new 0.5 leave _oldValue at 2.0 for Undo.
        _oldValue = _toy.Settings.GeneratorSettings.ReduceMaxEdgeLength;
        _toy.Settings.GeneratorSettings.ReduceMaxEdgeLength = _newValue;

        // The null-conditional call skips the refresh when no view model exists for this toy.
        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override void Undo()
    {
        _toy.Settings.GeneratorSettings.ReduceMaxEdgeLength = _oldValue;
        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override string Description
    {
        get => CommandStrings.SetReduceMaxEdgeLength;
        set { }
    }
}
