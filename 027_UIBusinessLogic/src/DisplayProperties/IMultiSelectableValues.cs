/*
 * Describes a labelled selection over an untyped list that can be disabled. AreEqual matches items
 * against SelectedItem, GetName gives each item's text, and OnUserChanged holds a factory that
 * produces a command.
 */
using System;
using System.Collections.Generic;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.DisplayProperties
{
    public interface IMultiSelectableValues
    {            
        string Label { get; }
        bool IsEnabled { get; }

        object SelectedItem { get; set; }
            
        List<object> NonGenericDataSource { get; }
            
        bool AreEqual(object one, object two);
        string GetName(object obj);
            
        Func<ICommandBase> OnUserChanged { get; set; }            
    }
}
