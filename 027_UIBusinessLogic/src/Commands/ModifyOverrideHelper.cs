/*
 * Changes existing nominal overrides on toleranced-criteria providers. It picks only providers
 * that already have an override and records each one's current value together with the requested
 * new value. Callers then apply the new value or revert to the recorded one. Providers without an
 * override are left out, so neither applying nor reverting ever creates an override.
 */
using System.Collections.Generic;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands;

public class ModifyOverrideHelper
{
    private readonly ITolerancedCriteriaProvider _provider;
    private readonly double _newOverrideValue;
    /// <summary>
    /// Captured from HasNominalOverride when the helper is made, so reverting restores the value
    /// seen at selection time.
    /// </summary>
    private readonly double _originalNominalOverride;

    private ModifyOverrideHelper(ITolerancedCriteriaProvider provider, double originalNominalOverride, double newOverrideValue)
    {
        _provider = provider;
        _originalNominalOverride = originalNominalOverride;
        _newOverrideValue = newOverrideValue;
    }
    
    public static void ModifyOverride(ModifyOverrideHelper p) => p._provider.SetNominalOverride(p._newOverrideValue);
    public static void RevertModification(ModifyOverrideHelper p) => p._provider.SetNominalOverride(p._originalNominalOverride);
    /// <summary>
    /// Providers are checked in order and the helpers keep that order; an empty input gives an
    /// empty list.
    /// </summary>
    public static List<ModifyOverrideHelper> GetProvidersThatCanBeModified(List<ITolerancedCriteriaProvider> providers, double newOverrideValue)
    {
        var p = new List<ModifyOverrideHelper>();
        foreach (var provider in providers)
        {
            if (CanModify(provider, out ModifyOverrideHelper? modifyOverrideHelper, newOverrideValue))
                p.Add(modifyOverrideHelper!);
        }

        return p;
    }

    /// <summary>
    /// Example: a provider whose override is 2.5, with newOverride 3.0, gets a helper;
    /// ModifyOverride then sets 3.0 and RevertModification sets 2.5.
    /// </summary>
    private static bool CanModify(ITolerancedCriteriaProvider provider, out ModifyOverrideHelper? modifyOverrideHelper, double newOverride)
    {
        modifyOverrideHelper = null;
        if (!provider.HasNominalOverride(out double originalNominalOverride))
            return false;
            
        modifyOverrideHelper = new ModifyOverrideHelper(provider, originalNominalOverride, newOverride);
        return true;
    }
}
