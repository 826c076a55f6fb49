/*
 * Makes switching the generator's IgnoreScanDirection flag on one MeshMaker an undoable command.
 * Do saves the current flag and writes the new one. Undo writes the saved flag back. Both then
 * refresh the toy's view model, if one exists, mark the toy dirty in the compute engine and
 * request a sweep.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Meshing;

public class SetIgnoreScanDirectionCommand : CommandBase
{
    /// <summary>
    /// The check reads the toy's Locked state each time. A locked toy yields a failure exception
    /// carrying the localized reason; otherwise the command may run.
    /// </summary>
    public override Exception? CanExecuteException =>
        _toy.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null!;

    private readonly MeshMaker _toy;
    private readonly bool _newValue;
    /// <summary>
    /// Filled by Do, not by the constructor, so until Do runs it holds false, and that is what Undo
    /// would write back.
    /// </summary>
    private bool _oldValue;

    public SetIgnoreScanDirectionCommand(IFacade facade, MeshMaker toy, bool newVal)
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
        _oldValue = _toy.Settings.GeneratorSettings.IgnoreScanDirection;
        _toy.Settings.GeneratorSettings.IgnoreScanDirection = _newValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override void Undo()
    {
        _toy.Settings.GeneratorSettings.IgnoreScanDirection = _oldValue;

        Facade.ViewModelManager.ViewModelForToy(_toy)?.ProcessorRefresh();

        Building.ComputeEngine.MarkDirty(_toy);
        Building.ComputeEngine.RequestSweep();
    }

    public override string Description
    {
        get => CommandStrings.SetIgnoreScanDirection;
        set { }
    }
}
