namespace UI.BusinessLogic.DisplayProperties;

using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

/// <summary>
/// Helper methods to facilitate multivalues
/// </summary>
public static class MultiHelperMethods
{
    /// <summary>
    /// Gets whether or not all these display properties are enabled, to be used as a custom property in MultiPanelProperties
    /// Defaults to true if any display properties are null or have a null EnableCheck
    /// </summary>
    public static Func<bool> IsEnabled(this IEnumerable<DisplayProperty> displayProps)
    {
        // Evaluation is deferred: the checks run each time the returned function is called, not
        // once at creation. Null entries or checks count as true.
        var enabledStates = displayProps.Select(v => v?.EnabledCheck?.Invoke() ?? true);
        // An empty collection yields true.
        return () => enabledStates.All(state => state);
    }

    /// <summary>
    /// Gets whether or not all these display properties are visible, to be used as a custom property in MultiPanelProperties
    /// Defaults to true if any display properties are null or have a null VisibilityCheck
    /// </summary>
    public static Func<bool> IsVisible(this IEnumerable<DisplayProperty> displayProps)
    {
        // Same deferred evaluation as IsEnabled; null entries count as visible and an empty
        // collection yields true.
        var enabledStates = displayProps.Select(v => v?.VisibilityCheck?.Invoke() ?? true);
        return () => enabledStates.All(state => state);
    }
}
