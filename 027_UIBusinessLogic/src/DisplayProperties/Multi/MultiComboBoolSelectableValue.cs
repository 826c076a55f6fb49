/*
 * Lets several combo-bool-selectable values be edited as one. The boolean parts go into a
 * MultiBoolValue, and the selectable parts go into a MultiSelectableValue built on the
 * SelectableValue property found by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.DisplayProperties.Multi;

public class MultiComboBoolSelectableValue : ComboBoolSelectableValue, IMultiValue
{
    public Func<IMultiPanel> Panel { get; }
    public MultiComboBoolSelectableValue(IFacade facade, List<ComboBoolSelectableValue> values, IEnumerable<object> data, Func<IMultiPanel> panel)
    {
        this.Panel = panel;
        IList<ComboBoolSelectableValue> tList = values ?? values.ToList();
        ComboBoolSelectableValue firstSelectableValue = tList.FirstOrDefault();
        // With no first value the constructor stops here, so neither combined part is built.
        if (firstSelectableValue == null) return;

        IList<object> dataList = data as IList<object> ?? data.ToList();
        this.BoolValue = new MultiBoolValue(facade, tList.Select(v => v.BoolValue).ToList(), dataList, panel);

        // The property is looked up on the first value and serves for all values.
        PropertyInfo pi = firstSelectableValue.GetProperties().First(p => p.Name == nameof(ComboBoolSelectableValue.SelectableValue));
        this.SelectableValue = new MultiSelectableValue(pi, values.ToList(), panel);
    }
}
