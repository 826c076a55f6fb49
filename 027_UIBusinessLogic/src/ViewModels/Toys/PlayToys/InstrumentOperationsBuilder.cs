/*
 * Groups built instrument operations into one driver per instrument. Each input object becomes an
 * (instrument, operation) pair, and drivers that compare equal under
 * OperationsDriver.EqualityOnInstrument are merged by appending the new operations to the driver
 * stored first.
 */
using System.Collections.Generic;
using UI.BusinessLogic.Commands.Instruments;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public class InstrumentOperationsBuilder
{
    private readonly HashSet<OperationsDriver> _instrumentDrivers;

    /// <summary>
    /// Private, so the set is only filled through CreateInstrumentOperationDrivers.
    /// </summary>
    private InstrumentOperationsBuilder()
    {
        _instrumentDrivers = new HashSet<OperationsDriver>(OperationsDriver.EqualityOnInstrument);
    }

    /// <summary>
    /// For example, objects yielding (A, op1), (B, op2) and (A, op3) give two drivers: A holding
    /// op1 then op3, and B holding op2. List order follows HashSet enumeration, and empty input
    /// gives an empty list.
    /// </summary>
    public static List<IOperationsDriver> CreateInstrumentOperationDrivers<TObj, TInstrumentOperation>(
        IEnumerable<TObj> objects,
        IInstrumentOperationBuilder<TObj, TInstrumentOperation> buildsInstrumentOperation)
        where TInstrumentOperation : IInstrumentOperation
    {
        var builder = new InstrumentOperationsBuilder();
        foreach (var obj in objects)
        {
            var (inst, op) = buildsInstrumentOperation.Build(obj);
            builder.AddOperation(inst, op);
        }

        return new List<IOperationsDriver>(builder._instrumentDrivers);
    }

    private void AddOperation(GARSALIA.Data.Metrology.Instrument instrument, IInstrumentOperation instrumentOperation)
    {
        var operations = new OperationsDriver(instrument, instrumentOperation);
        UpdateInstrumentDrivers(operations);
    }

    private void UpdateInstrumentDrivers(OperationsDriver newSet)
    {
        // TryGetValue hands back the stored driver, so the operations land on the instance kept in
        // the set and newSet is dropped.
        if (_instrumentDrivers.TryGetValue(newSet, out var existingSet))
        {
            existingSet.Operations.AddRange(newSet.Operations);
            return;
        }
        _instrumentDrivers.Add(newSet);
    }
}
