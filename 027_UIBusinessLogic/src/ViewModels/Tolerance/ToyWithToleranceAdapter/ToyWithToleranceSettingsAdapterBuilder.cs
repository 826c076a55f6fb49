/*
 * Chooses an adapter for a tolerance provider: the provider itself if it already is one, otherwise
 * a deviation adapter, otherwise a form-and-position adapter; when none fits, it returns false
 * with a null out value.
 */
using GARSALIA.Core;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;

public static class ToyWithToleranceSettingsAdapterBuilder
{
    public static bool CanCreateAdapter(ISetToleranceProvider provider,
        out IToyWithToleranceSettingsAdapter toyWithToleranceSettingsAdapter)
    {
        if (provider is IToyWithToleranceSettingsAdapter adapter)
        {
            toyWithToleranceSettingsAdapter = adapter;
            return true;
        }

        // Deviation is tried before form-and-position, so settings that match both get the
        // deviation adapter.
        if (ToyWithToleranceDeviationSettings.CanCreateAdapter(provider, out toyWithToleranceSettingsAdapter))
        {
            return true;
        }

        if (ToyWithFormAndPositionToleranceSettings.CanCreateAdapter(provider, out toyWithToleranceSettingsAdapter))
        {
            return true;
        }

        return false;
    }
}
