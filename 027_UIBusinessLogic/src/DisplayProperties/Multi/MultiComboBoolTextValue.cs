/*
 * Lets several combo-bool-text values be edited as one. The boolean parts become a MultiBoolValue,
 * and the text parts become a MultiUnitlessValue or MultiLengthValue, chosen by the runtime type
 * of the first value's TextValue.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.BusinessLogic.DisplayProperties.Multi;

public class MultiComboBoolTextValue : ComboBoolTextValue, IMultiValue
{
    public Func<IMultiPanel> Panel { get; }
    public MultiComboBoolTextValue(IFacade facade, List<ComboBoolTextValue> values, IEnumerable<object> data, Func<IMultiPanel> panel)
    {
        this.Panel = panel;
        IList<ComboBoolTextValue> tList = values ?? values.ToList();
        ComboBoolTextValue firstBoolText = tList.FirstOrDefault();
        if (firstBoolText == null) return;

        IList<object> dataList = data as IList<object> ?? data.ToList();
        this.BoolValue = new MultiBoolValue(facade, tList.Select(v => v.BoolValue).ToList(), dataList, panel);

        // The first value's text type decides for every value, so Cast throws InvalidCastException
        // if a later value holds another text type. Any other type keeps the current TextValue.
        ITextEntryValue tValue = firstBoolText.TextValue switch
        {
            UnitlessValue => new MultiUnitlessValue(facade, tList.Select(v => v.TextValue).Cast<UnitlessValue>().ToList(), dataList, panel),
            LengthValue => new MultiLengthValue(facade, tList.Select(v => v.TextValue).Cast<LengthValue>().ToList(), dataList, panel),
            _ => this.TextValue
        };

        this.TextValue = tValue;
    }
}
