using System.Data;

using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

/// <summary>
/// Decorator that adds tolerance and toy interfaces to a toy and its deviation tolerance
/// </summary>
public class ToyWithToleranceDeviation : IToyWithToleranceDeviation
{
    private readonly Toy _toy;

    private readonly ISetToleranceDeviation _setDeviation;

    public ToyWithToleranceDeviation(Toy toy, ISetToleranceDeviation setDeviation)
    {
        _toy = toy;
        // A null deviation is rejected here. The toy is stored as given.
        _setDeviation = setDeviation ?? throw new NoNullAllowedException();
    }

    /// <summary>
    /// Checkes whether the binding factory can be created via interface casting (only uses tolerance values).
    /// If the toyWithTolerance interface is exposable to <see cref="IToyWithToleranceDeviation" /> then it is directly casted to it if possible 
    /// Otherwise, if tolerance is IToleranceProvider and IExposeToy then the adapter <see cref="ToyWithToleranceDeviation" /> interface is created.
    /// Returns false if both methods fail, this means that the additional data in the full factory is required.
    /// </summary>
    /// <typeparam name="TToleranceProvider">Inteface for a toy with change tolerance with pre definened Tolerance and or Toy instance</typeparam>
    public static bool CanCreate<TToleranceProvider>(TToleranceProvider toyWithTolerance,
        out IToyWithToleranceDeviation toleranceAdapter)
        where TToleranceProvider : ISetToleranceProvider
    {
        toleranceAdapter = null;

        // An object that already is the adapter is returned as-is, and GetTolerance is not called
        // in that case.
        if (toyWithTolerance is IToyWithToleranceDeviation thisObject)
        {
            toleranceAdapter = thisObject;
            return true;
        }

        var tolerance = toyWithTolerance.GetTolerance();

        // The tolerance must be a deviation tolerance and the provider must expose its toy.
        // Otherwise the adapter is not created and the out value stays null.
        if (tolerance is ISetToleranceDeviation iWantTolerance
            && toyWithTolerance is IExposeToy iWantToy)
        {
            toleranceAdapter = new ToyWithToleranceDeviation(((IExposeToy<Toy>)iWantToy).GetToy(), iWantTolerance);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Gets toy if its accessed
    /// </summary>
    public Toy GetToy()
    {
        return _toy;
    }

    public ISetToleranceDeviation GetTolerance()
    {
        return _setDeviation;
    }

    ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
    {
        return GetTolerance();
    }
}
