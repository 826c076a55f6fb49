/*
 * Adapts a toy and a tolerance-deviation getter to the deviation, setter and provider interfaces.
 * The getter is invoked on every GetTolerance call, so callers receive the current tolerance
 * rather than one captured at construction. The explicit high-tolerance implementation returns
 * that same object.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

/// <summary>
/// Adapter providing tolerance, setting units according to the provided factory (i.e. for angular tolerance)
/// </summary>
public class ToyWithAngularTolerance<TToy> : IToyWithToleranceDeviation, ISetToleranceDeviationProvider, ISetToleranceProvider
    where TToy : Toy
{
    private readonly TToy _toy;

    private readonly Func<ISetToleranceDeviation> _getTolerance;

    public ToyWithAngularTolerance(TToy toy, Func<ISetToleranceDeviation> getTolerance)
    {
        _toy = toy;
        _getTolerance = getTolerance;
    }

    public Toy GetToy()
    {
        return _toy;
    }

    public ISetToleranceDeviation GetTolerance()
    {
        return _getTolerance();
    }

    ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
    {
        return GetTolerance();
    }
}
