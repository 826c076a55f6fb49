/*
 * Sets the Reduce flag in one MeshMaker's generator settings through the undoable command
 * framework. Do swaps in the new flag after remembering the old one, and Undo puts the old one
 * back. Both then refresh any view model for the toy and queue recomputation through the compute
 * engine.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing;

public class SetMeshReduceCommand : CommandBase
{
    /// <summary>
    /// The toy's Locked state is evaluated on every read, not cached at construction.
    /// </summary>
    public override Exception? CanExecuteException =>
        _toy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null!;

    private readonly MeshMaker _toy;
    private readonly bool _newValue;
    private bool _oldValue;

    public SetMeshReduceCommand(IFacade facade, MeshMaker toy, bool newVal)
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
        // Each call to Do re-reads the flag, so _oldValue reflects the state just before the
        // latest Do.
        _oldValue = _toy.Settings.GeneratorSettings.Reduce;
        _toy.Settings.GeneratorSettings.Reduce = _newValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override void Undo()
    {
        _toy.Settings.GeneratorSettings.Reduce = _oldValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override string Description
    {
        get => CommandStrings.SetMeshReduce;
        set { }
    }
}
