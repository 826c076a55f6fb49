/*
 * Exposes an enum property as selector settings. The options are every value of the enum except
 * those passed in filterEnums. The current value and the label come from caller delegates, and the
 * display names come from the namer function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties;

public class SelectableValueEnumHelper<TEnum> : ISelectableValueSettings<TEnum>
where TEnum : Enum
{
    private readonly Func<TEnum> _dataSource;
    private readonly Func<string?>? _label;
    private readonly Func<TEnum, string> _namer;
    private readonly Func<bool>? _enabledFunc;

    /// <summary>
    /// Computed once for each enum type and shared by every instance for that type.
    /// </summary>
    private static readonly List<TEnum> _enumValues = EnumExtensionMethods.GetEnumValues<TEnum>().ToList();
    private readonly List<TEnum> _availableEnums;

    public SelectableValueEnumHelper(Func<TEnum> dataSource, Func<string>? label, Func<TEnum, string> namer, Func<bool>? enabledFunc = null,
        params TEnum[] filterEnums)
    {
        _dataSource = dataSource;
        _label = label;
        _namer = namer;
        _enabledFunc = enabledFunc;

        // Filtering happens once, at construction, so the option list stays fixed, which agrees
        // with AvailableOptionsChange returning false.
        _availableEnums = _enumValues.Where((en) => !filterEnums.Contains(en)).ToList();
    }
  
    public bool AvailableOptionsChange => false;
    public string? DisplayPropertyLabel => _label?.Invoke();
    public IEnumerable<TEnum> GetAvailableOptions() => _availableEnums;
    public TEnum GetCurrentSelected() => _dataSource();
    /// <summary>
    /// When no enabled function is given, the selector is always enabled.
    /// </summary>
    public bool GetIsEnabled() => _enabledFunc?.Invoke() ?? true;
    public string GetLocalizedKey(TEnum selectableValueItem) => _namer(selectableValueItem);
    public IEqualityComparer<TEnum> EqualityComparer => System.Collections.Generic.EqualityComparer<TEnum>.Default;
}
