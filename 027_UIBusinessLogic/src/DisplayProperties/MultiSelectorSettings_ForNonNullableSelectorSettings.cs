/*
 * Combines several selector settings for the same non-nullable value type into one string-valued
 * selector, so that one control can edit all of them together. The options are the intersection of
 * every setting's options, turned into text by the first setting's localizer. A caller-supplied
 * marker string stands for "values differ". A chosen string is mapped back to its value, and each
 * setting's own change command is gathered into one multi-command. The first setting also supplies
 * the label and the comparer, so the list must hold at least one setting.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using System.Collections.Generic;
using System;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.Interfaces;

namespace UI.BusinessLogic.DisplayProperties;

public class MultiSelectorSettings_ForNonNullableSelectorSettings<TSelectableType> : ISelectableValueSettings_withCommand<string>
{
    private readonly List<ISelectableValueSettings_withCommand<TSelectableType>> _settings;
    private readonly Func<string> _representsMultiValues;
    private readonly IEqualityComparer<TSelectableType> _tSelectableEqualityComparer;
    private readonly Func<TSelectableType, string> _localizeTSelectable;

    public MultiSelectorSettings_ForNonNullableSelectorSettings(List<ISelectableValueSettings_withCommand<TSelectableType>> settings, Func<string> representsMultiValues)
    {
        EqualityComparer = EqualityComparer<string>.Default;
        _settings = settings;
        _localizeTSelectable = ((t) => _settings[0].GetLocalizedKey(t));
        _tSelectableEqualityComparer = _settings[0].EqualityComparer;
        _representsMultiValues = representsMultiValues;
    }

    public bool RepresentsDifferentValues()
    {
        var first = _settings[0];	
        // Compares the first setting's selection with each of the others. With a single setting
        // the filter leaves nothing, and the result is false.
        return _settings.Where((_, index) => index != 0)
            .Any((i) => ElementsDoNotMatch(first, i));
    }

    private bool ElementsDoNotMatch(ISelectableValueSettings<TSelectableType> settingsA, ISelectableValueSettings<TSelectableType> settingsB)
    {
        TSelectableType a = settingsA.GetCurrentSelected();
        TSelectableType b = settingsB.GetCurrentSelected();
        return !(_tSelectableEqualityComparer.Equals(a, b));
    }

    public bool AvailableOptionsChange => true;

    public string DisplayPropertyLabel => _settings[0].DisplayPropertyLabel;

    public IEnumerable<string> GetAvailableOptions()
    {
        // Example: with options {A,B,C} and {B,C,D} and differing selections, the list is the
        // localized B and C, followed by the marker string.
        var list = GetIntersectedSelectableTypes().Select(_localizeTSelectable).ToList();
        if(RepresentsDifferentValues())
        {
            list.Add(_representsMultiValues());
        }

        return list;
    }

    private List<TSelectableType> GetIntersectedSelectableTypes()
    {
        var list = _settings[0].GetAvailableOptions().ToList();
        
        // Each pass narrows the running list. The order follows the first setting's options, and
        // an empty intersection gives no options.
        foreach (var newList in _settings.Skip(1).Select(s => s.GetAvailableOptions()))
        {
            // Intersect uses the stored comparer of TSelectableType.
            list = list.Intersect(newList, _tSelectableEqualityComparer).ToList();
        }

        return list;
    }

    public string GetCurrentSelected()
    {
        if (RepresentsDifferentValues())
        {
            return _representsMultiValues();
        }

        var first = _settings[0].GetCurrentSelected();
        return _localizeTSelectable(first);
    }

    public bool GetIsEnabled() => _settings.All((s) => s.GetIsEnabled());
    public string GetLocalizedKey(string selectableValueItem) => selectableValueItem;
    public IEqualityComparer<string> EqualityComparer { get; }
    
    public ICommandBase CommandWhenChanged(string newValue)
    {
        // The keys are the localized names of the shared options, so two options with the same
        // name make ToDictionary throw. The marker string is not a key, so choosing it throws
        // InvalidOperationException.
        var dic = GetIntersectedSelectableTypes().ToDictionary(_localizeTSelectable, t => t);
        if (!dic.ContainsKey(newValue))
        {
            throw new InvalidOperationException();
        }

        var selectedType = dic[newValue];
        // The commands are combined without running them, and the combined command has a null
        // description.
        return MultiCommand.CreateForUnexecutedCommands(_settings.Select((s) => s.CommandWhenChanged(selectedType))
            .ToList(), null);
    }
}
