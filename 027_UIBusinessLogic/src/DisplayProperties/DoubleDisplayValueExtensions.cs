/*
 * Fluent helpers for setting up an IDoubleDisplayValue in a single expression, such as
 * value.SetDataSource(() => x).SetMinValue(0).SetCommandWhenChanged(v => cmd). Each helper assigns
 * one member and returns the same instance, so the calls can be chained in any order. A null value
 * fails at the first assignment.
 */
using UI.Interfaces;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DisplayProperties;

/// <summary>
/// Chainable setters for building a double display property in one expression; each returns the
/// same instance.
/// </summary>
public static class DoubleDisplayValueExtensions
{
    public static IDoubleDisplayValue SetDataSource(this IDoubleDisplayValue value, Func<double?> dataSource)
    {
        value.DataSource = dataSource;
        return value;
    }

    public static IDoubleDisplayValue SetEnabledCheck(this IDoubleDisplayValue value, Func<bool> enabledCheck)
    {
        value.EnabledCheck = enabledCheck;
        return value;
    }

    public static IDoubleDisplayValue SetVisibilityCheck(this IDoubleDisplayValue value, Func<bool> visibilityCheck)
    {
        value.VisibilityCheck = visibilityCheck;
        return value;
    }

    /// <summary>
    /// Raises the lower bound, which on DoubleBuildingValue starts at double.MinValue.
    /// </summary>
    public static IDoubleDisplayValue SetMinValue(this IDoubleDisplayValue value, double minValue)
    {
        value.MinValue = minValue;
        return value;
    }

    /// <summary>
    /// When this is set, DoubleBasedValue.UpdateValue uses it in place of OnUserChanged and passes
    /// it the new building value.
    /// </summary>
    public static IDoubleDisplayValue SetCommandWhenChanged(this IDoubleDisplayValue value, Func<double, ICommandBase> commandWhenChanged)
    {
        value.CommandWhenChanged = commandWhenChanged;
        return value;
    }
}
