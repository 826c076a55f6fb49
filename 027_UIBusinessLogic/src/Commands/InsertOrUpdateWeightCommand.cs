/*
 * Builds a copy of a weight toy's value for one alignment with a single field changed (overall,
 * linear or angular weight) and wraps it in the generic command below. When run, the command
 * applies the new value through a nested modify command and then looks at the cubby's direct child
 * weight toy. If that toy is the one being edited, only the dirty marking follows. If the cubby
 * has no weight toy yet, the toy is added under it and a delete command is kept for undo. If the
 * cubby holds a different weight toy, an error is logged. Undo and Redo replay the delete and the
 * modify in opposite orders.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Extensions;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Weights;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;








namespace UI.BusinessLogic.Commands;


public static class InsertOrUpdateWeightCommand
{
    static InsertOrUpdateWeightCommand<T> Create<T>(IFacade facade, Alignment alignment, WeightToyWithValue<T> weightToy, Cubby onCubby, Toy toyToUpdate, T newValue) where T : WeightValue =>
        new InsertOrUpdateWeightCommand<T>(facade, alignment, weightToy, onCubby, toyToUpdate, newValue);
    
    public static ICommandBase OverallWeight<T>(IFacade facade, Alignment alignment, WeightToyWithValue<T> weight, Cubby onCubby, Toy toyToUpdate, double newValue)
        where T : WeightValue
    {
        // The value is cast to WeightValue so the base-record property OverallWeight can be set
        // for any T; a `with` on a record clones its runtime type, so the cast back to T holds.
        var copy = (T)(((WeightValue)weight.GetWeightValueOrDefault(alignment)) with
        {
            OverallWeight = newValue
        });
        return Create(facade, alignment, weight, onCubby, toyToUpdate, copy);
    }

    public static ICommandBase LinearWeight(IFacade facade, Alignment alignment, WeightToyLinearAngular weight, Cubby onCubby, Toy toyToUpdate, double newValue)
    {
        // Only LinearWeight differs from the current value for this alignment; AngularWeight and
        // the rest are carried over unchanged.
        var copy = weight.GetWeightValueOrDefault(alignment) with
        {
            LinearWeight = newValue
        };
        return Create(facade, alignment, weight, onCubby, toyToUpdate, copy);
    }

    public static ICommandBase AngularWeight(IFacade facade, Alignment alignment, WeightToyLinearAngular weight, Cubby onCubby, Toy toyToUpdate, double newValue)
    {
        var copy = weight.GetWeightValueOrDefault(alignment) with
        {
            AngularWeight = newValue
        };
        return Create(facade, alignment, weight, onCubby, toyToUpdate, copy);
    }

}

public class InsertOrUpdateWeightCommand<T> : CommandBase where T:WeightValue
{
    private readonly WeightToyWithValue<T> _weightToy;
    private readonly Cubby _onCubby;
    private readonly Toy _toyToUpdate;
    /// <summary>
    /// Set only when Do has to add a new weight cubby; otherwise it stays null and Undo and Redo
    /// skip it.
    /// </summary>
    private DeleteCommand _deleteOnUndo;
    private readonly ModifyWeightCommand<T> _modifyWeightCommand;


    /// <summary>
    /// A locked toy to update blocks the command, and Do throws this same exception.
    /// </summary>
    public override Exception CanExecuteException => _toyToUpdate.Locked
        ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
        : null;

    public override string Description { get; set; } = CommandStrings.Update_Weight;

    public InsertOrUpdateWeightCommand(IFacade facade, Alignment alignment, WeightToyWithValue<T> weight, Cubby onCubby, Toy toyToUpdate, T newValue) : base(facade)
    {
        _modifyWeightCommand = new ModifyWeightCommand<T>(facade,alignment, weight, newValue);
        _toyToUpdate = toyToUpdate;
        _onCubby = onCubby;
        _weightToy = weight;
    }

    public override void Do(CancellationToken cancelToken = default(CancellationToken))
    {
        if (CanExecuteException != null)
            throw CanExecuteException;


        // With any missing argument Do returns before the nested modify runs, and Undoable reports
        // false.
        if (_onCubby == null || _weightToy == null || _toyToUpdate == null)
        {
            return;
        }

        // Read before the modify runs, so the branch below depends on which weight toy the cubby
        // held beforehand.
        var currentWeightToy = _onCubby.GetDirectChildToysOfType<WeightToyWithValue<T>>().FirstOrDefault();

        // The modify runs in every branch below, including the one that only logs an error.
        DoNestedCommand(_modifyWeightCommand, cancelToken);

        // This is a reference comparison: the cubby already holds this exact weight toy, so
        // nothing needs adding.
        if (currentWeightToy == _weightToy)
        {
            Building.ComputeEngine.MarkDirty(_toyToUpdate);
            RequestDirtSweep();
        }
        else if (currentWeightToy != null)
        {
            // error, there is already a different weight toy in this cubby
            logger.Error("Trying to add more than one weighttoy to this cubby: " + _onCubby.GetToy().Name + "!!!");
        }
        else
        {
            // add weight
            var weightCubby = Facade.Building.AddWeight(_onCubby, _toyToUpdate.Name + Strings._Weight, _weightToy);
            // Wrapping the new cubby lets Undo remove it by doing this delete and lets Redo bring
            // it back by undoing it.
            _deleteOnUndo = new DeleteCommand(Facade, weightCubby.Yield());

            Building.ComputeEngine.MarkDirty(_toyToUpdate);
            RequestDirtSweep();
        }

    }

    protected override bool Undoable => _onCubby != null && _weightToy != null && _toyToUpdate != null && _modifyWeightCommand != null;
    
    public override void Undo()
    {
        _deleteOnUndo?.Do(); // delete was here before the modify command to preserve logic from the old undo "scope" behavior
        _modifyWeightCommand?.Undo();

        Building.ComputeEngine.MarkDirty(_toyToUpdate);
        RequestDirtSweep();
    }

    public override void Redo()
    {

        _modifyWeightCommand?.Redo();
        // Redo puts the value back first and then restores the added cubby, the reverse of Undo.
        _deleteOnUndo?.Undo();

        Building.ComputeEngine.MarkDirty(_toyToUpdate);
        // Unlike Do and Undo, Redo forces a sweep and blocks until the building change queue
        // catches up.
        Facade.DemandSweep();
        Facade.WaitForBuildingChangeQueueToCatchUp();
    }

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InsertOrUpdateWeightCommand");

}
