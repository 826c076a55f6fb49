/*
 * Sets the Locked flag on one or more toys and remembers each toy's earlier flag for undo. Do is
 * refused while the file settings hide the lock controls. Otherwise it records each toy's old
 * value, assigns the new one and notifies the building of the update. Undo writes the recorded
 * values back and notifies the building again.
 */
using GARSALIA.Data.Framework;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetLockedCommand : CommandBase
{
    /// <summary>
    /// The sequence is stored as given and is enumerated only when Do runs.
    /// </summary>
    private readonly IEnumerable<Toy> _toys;
    private readonly bool _newValue;

    private readonly Dictionary<Toy, bool> _originalValues = [];

    public SetLockedCommand(IFacade facade, IEnumerable<Toy> toys, bool value) : base(facade)
    {
        _toys = toys;
        _newValue = value;
    }

    public SetLockedCommand(IFacade facade, Toy toy, bool value) : base(facade)
    {
        _toys = [toy];
        _newValue = value;
    }

    /// <summary>
    /// When lock controls are hidden, the command fails with the same message used for locked toys.
    /// </summary>
    public override Exception CanExecuteException => Facade.FileFunctionSettings.HideToyLockControls
        ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
        : null;

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;

        // Clearing first lets Do run again without Add throwing on keys from an earlier run; a toy
        // listed twice in the input still makes Add throw.
        _originalValues.Clear();
        _toys.ForEach(toy =>
        {
            _originalValues.Add(toy, toy.Locked);

            toy.Locked = _newValue;

            Building.OnToyUpdate(toy);
        });
    }

    public override void Undo()
    {
        // Undo restores values from this record, so it reverts only the toys that Do reached.
        _originalValues.ForEach(row =>
        {
            Toy toy = row.Key;
            toy.Locked = row.Value;

            Building.OnToyUpdate(toy);
        });
    }

    public override string Description
    {
        get => PropertyStrings.SetLocked;
        set
        {
        }
    }
}
