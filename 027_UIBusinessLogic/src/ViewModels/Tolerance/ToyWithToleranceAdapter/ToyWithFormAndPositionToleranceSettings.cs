/*
 * Adapts a tolerance provider whose tolerance is form-and-position settings into an
 * IToyWithToleranceSettingsAdapter, pairing the settings with the provider's toy when it exposes
 * one. Instances are created only through CanCreateAdapter, and each GetTolerance overload returns
 * the same stored settings object.
 */
using System.Data;
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using UI.Interfaces;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

public class ToyWithFormAndPositionToleranceSettings : IToyWithToleranceSettingsAdapter
{
    public static bool CanCreateAdapter(ISetToleranceProvider toleranceProvider,
        out IToyWithToleranceSettingsAdapter toyWithToleranceSettingsAdapter)
    {
        toyWithToleranceSettingsAdapter = null;

        // When the tolerance is some other type, the method returns false with a null adapter, so
        // the builder can try the next adapter type.
        if (!(toleranceProvider.GetTolerance() is IFormAndPositionToleranceSettings settings))
        {
            return false;
        }

        // The toy stays null when the provider does not implement IExposeToy, and the adapter is
        // still created.
        Toy toy = (toleranceProvider as IExposeToy)?.GetToy();
        toyWithToleranceSettingsAdapter = new ToyWithFormAndPositionToleranceSettings(toy, settings);
        return true;
    }

    private readonly Toy _toy;
    private readonly IFormAndPositionToleranceSettings _settings;

    private ToyWithFormAndPositionToleranceSettings(Toy toy, IFormAndPositionToleranceSettings settings)
    {
        _toy = toy;
        // The settings are required, but the toy may be null.
        _settings = settings ?? throw new NoNullAllowedException();
    }

    #region IToyWithToleranceSettingsAdapter implementation

    public IToyWithTolerance CreateToyWithUserDefinedToleranceAdapter()
    {
        // Wraps only the user-defined part of the settings in a ToyWithHighTolerance and pairs it
        // with the same toy.
        return new ToyWithHighTolerance(_toy, GetTolerance().UserDefinedTolerance);
    }
    #endregion

    #region IToyWithTolerance implementation

    public Toy GetToy()
    {
        return _toy;
    }
    #endregion

    #region IToleranceSettingsProvider implementation

    public IFormAndPositionToleranceSettings GetTolerance()
    {
        return _settings;
    }

    IToleranceSettings IToleranceSettingsProvider.GetTolerance()
    {
        return GetTolerance();
    }

    ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
    {
        return GetTolerance();
    }

    IToleranceSettings IToleranceProvider<IToleranceSettings>.GetTolerance()
    {
        return GetTolerance();
    }
    #endregion
}
