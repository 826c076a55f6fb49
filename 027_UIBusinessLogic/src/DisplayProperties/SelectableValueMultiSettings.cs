/*
 * Presents several selector settings of the same value type as one selector. The options come from
 * the first item only. When addsMismatchedToOptions is set and the selections disagree, a
 * caller-given mismatched element is added so it can appear as the current value. The first item
 * supplies the comparer, label and localizer, so the list needs at least one item.
 */
using UI.Interfaces.Data;
using System.Collections.Generic;
using System.Linq;

namespace UI.BusinessLogic.DisplayProperties;

public class SelectableValueMultiSettings<T> : ISelectableValueSettings<T>
{
    private readonly List<ISelectableValueSettings<T>> _items;
    private readonly T _mismatchedElement;
    private readonly bool _addsMismatchedToOptions;
    private HashSet<T> _options;

    public SelectableValueMultiSettings(List<ISelectableValueSettings<T>> items, T mismatchedElement, bool addsMismatchedToOptions)
    {
        EqualityComparer = items[0].EqualityComparer;
        _items = items;
        _mismatchedElement = mismatchedElement;
        _addsMismatchedToOptions = addsMismatchedToOptions;

        _options = new HashSet<T>(items[0].GetAvailableOptions().ToList(), EqualityComparer);

    }
    
    private bool RepresentsDifferentValues(ISelectableValueSettings<T> first, List<ISelectableValueSettings<T>> others)
    {
        // others is the full list with first at index 0, so index 0 is skipped and first is
        // compared with the rest.
        return others.Where((_, index) => index != 0)
            .Any((i) => ElementsDoNotMatch(first, i));
    }
    
    private bool ElementsDoNotMatch(ISelectableValueSettings<T> settingsA, ISelectableValueSettings<T> settingsB)
    {
        T a = settingsA.GetCurrentSelected();
        T b = settingsB.GetCurrentSelected();
        return !EqualityComparer.Equals(a, b);
    }

    public bool AvailableOptionsChange => true;
    public string? DisplayPropertyLabel => _items.First().DisplayPropertyLabel;

    public IEnumerable<T> GetAvailableOptions()
    {
        // _options is rebuilt from the first item on every call, so a mismatched element added on
        // an earlier call is not carried over.
        _options = new HashSet<T>(_items[0].GetAvailableOptions().ToList(), EqualityComparer);
        if(!_addsMismatchedToOptions)
        {
            return _options;
        }

        var list = _items.ToList();
        var first = list.First();
        if (RepresentsDifferentValues(first, list))
        {
            _options.Add(_mismatchedElement);
        }
        else
        {
            _options.Remove(_mismatchedElement);    
        }
        
        return _options;
    }

    public T GetCurrentSelected()
    {
        var list = _items.ToList();
        var first = list.First();

        if (RepresentsDifferentValues(first, list))
        {
            return _mismatchedElement;
        }

        // Returns the option that equals the first item's selection, not the selection itself.
        // First throws if no option matches.
        return GetAvailableOptions().First((o) => EqualityComparer.Equals(first.GetCurrentSelected(), o));
    }

    public bool GetIsEnabled() => _items.All((i) => i.GetIsEnabled());
    public string GetLocalizedKey(T selectableValueItem) => _items.First().GetLocalizedKey(selectableValueItem);

    public IEqualityComparer<T> EqualityComparer { get; }
}
