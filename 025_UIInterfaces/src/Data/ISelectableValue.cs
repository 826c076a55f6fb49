/*
 * Defines the non-generic base of a selectable value, which reports option changes through a
 * collection-change notifier, and a settings contract that supplies the options, the current
 * selection, the enabled state, label keys and equality.
 */
using System.Collections.Specialized;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Data;

public interface ISelectableValue : IDisplayProperty, IRefreshable, IHaveLabel
{
    INotifyCollectionChanged AvailableOptions { get; }
}

public interface ISelectableValueSettings_withCommand<T> : ISelectableValueSettings<T>
{
    /// <summary>
    /// Builds the command for a newly chosen value; this is all that the command variant adds to
    /// the plain settings.
    /// </summary>
    ICommandBase CommandWhenChanged(T newValue);
}

public interface ISelectableValueSettings<T>
{
    bool AvailableOptionsChange { get; }
    string DisplayPropertyLabel { get; }
    IEnumerable<T> GetAvailableOptions();
    T GetCurrentSelected();
    bool GetIsEnabled();
    string GetLocalizedKey(T selectableValueItem);
    IEqualityComparer<T> EqualityComparer { get; }
}
