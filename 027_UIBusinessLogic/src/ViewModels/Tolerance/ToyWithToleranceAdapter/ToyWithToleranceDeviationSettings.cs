/*
 * Adapts a tolerance provider whose tolerance is deviation settings into an
 * IToyWithToleranceSettingsAdapter, keeping the provider's toy when it exposes one. Construction
 * goes only through CanCreateAdapter, and the public GetTolerance and each explicit interface
 * overload all return one stored settings object.
 */
using System.Data;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

public class ToyWithToleranceDeviationSettings : IToyWithToleranceSettingsAdapter
{
    public static bool CanCreateAdapter(ISetToleranceProvider toleranceProvider,
        out IToyWithToleranceSettingsAdapter toyWithToleranceSettingsAdapter)
    {
        toyWithToleranceSettingsAdapter = null;

        // Any other tolerance type yields false; the out value was already set to null, so callers
        // never see a stale adapter.
        if (!(toleranceProvider.GetTolerance() is IToleranceDeviationSettings settings))
        {
            return false;
        }

        // Null when the provider does not implement IExposeToy; a missing toy does not prevent
        // creating the adapter.
        Toy toy = (toleranceProvider as IExposeToy)?.GetToy();
        toyWithToleranceSettingsAdapter = new ToyWithToleranceDeviationSettings(toy, settings);
        return true;
    }

    private readonly Toy _toy;
    private readonly IToleranceDeviationSettings _settings;

    private ToyWithToleranceDeviationSettings(Toy toy, IToleranceDeviationSettings settings)
    {
        _toy = toy;
        // A null settings object is rejected, while a null toy is accepted.
        _settings = settings ?? throw new NoNullAllowedException();
    }

    #region IToyWithTolerance implementation

    public Toy GetToy()
    {
        return _toy;
    }
    #endregion

    #region IToleranceSettingsProvider implementation

    public IToleranceDeviationSettings GetTolerance()
    {
        return _settings;
    }

    IToleranceSettings IToleranceSettingsProvider.GetTolerance()
    {
        return GetTolerance();
    }

    #endregion

    #region IToyWithToleranceSettingsAdapter implementation

    public IToyWithTolerance CreateToyWithUserDefinedToleranceAdapter()
    {
        // The user-defined tolerance is wrapped in a ToyWithToleranceDeviation here, whereas the
        // form-and-position adapter uses a ToyWithHighTolerance.
        return new ToyWithToleranceDeviation(_toy, GetTolerance().UserDefinedTolerance);
    }
    #endregion

    #region IToleranceProvider<ISetHighTolerance> implementation

    /// <summary>
    /// The stored settings already serve as an ISetHighTolerance, so this overload and the next one
    /// return them directly.
    /// </summary>
    ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
    {
        return GetTolerance();
    }
    #endregion

    #region IToleranceProvider<IToleranceSettings> implementation

    IToleranceSettings IToleranceProvider<IToleranceSettings>.GetTolerance()
    {
        return GetTolerance();
    }
    #endregion
}
