using System.Data;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

/// <summary>
/// Toy decorator that exposes a settable high tolerance.
/// should only be applied to IExposeToy
/// </summary>
public class ToyWithHighTolerance : IToyWithTolerance
{
    private readonly Toy _toy;

    private readonly ISetHighTolerance _setHighTolerance;

    public ToyWithHighTolerance(Toy toy, ISetHighTolerance setTolerance)
    {
        _toy = toy;
        // A null tolerance is rejected at construction. The toy itself is not checked.
        _setHighTolerance = setTolerance ?? throw new NoNullAllowedException();
    }

    /// <summary>
    /// Internally this interface uses multiple edit tolerance view models
    /// The lower tier one is special, since it can be optionally applied to a check
    /// </summary>
    public static ToyWithHighTolerance LowerTierAdapter(GDTCheckCompositeToy checkToy)
    {
        // Pairs the check with its lower-tier tolerance, which is edited separately from the main
        // tolerance.
        return new ToyWithHighTolerance(checkToy, checkToy.ToleranceLowerTier);
    }

    /// <summary>
    /// Creates an instance of <see cref="ToyWithHighTolerance"/> using an existing <see cref="IExposeToy"/> interface
    /// </summary>
    /// <param name="toyWithTolerance"> An interface that exposes the associated toy.</param>
    /// <param name="tolerance">A settable tolerance</param>
    public static ToyWithHighTolerance Create(IExposeToy toyWithTolerance, ISetHighTolerance tolerance)
    {
        // Throws InvalidCastException if the argument does not also implement IExposeToy<Toy>.
        return new ToyWithHighTolerance(((IExposeToy<Toy>)toyWithTolerance).GetToy(), tolerance);
    }

    public Toy GetToy()
    {
        return _toy;
    }

    private ISetHighTolerance GetTolerance()
    {
        return _setHighTolerance;
    }

    ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
    {
        return GetTolerance();
    }
}
