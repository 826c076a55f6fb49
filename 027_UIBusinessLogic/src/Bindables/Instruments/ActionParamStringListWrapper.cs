/*
 * Wraps a parameter that selects one of a list of string modes as a selectable display. Its
 * options are the parameter's modes, each named by translating its value. A selection is applied
 * with SelectParam by its value string and reported through UpdateParent. The option selected at
 * construction backs Cancel and PendingChanges, which compare selections by their string value.
 */
using GARSALIA.Core;
using GARSALIA.Instruments;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParamStringListWrapper : ActionParameterWrapper<ActionParamStringList>
    {
        SelectableValue<IActionParamString> _displayProperty;
        IActionParamString _startingValue;
        public Dictionary<IActionParamString, string> _previousValues = new Dictionary<IActionParamString, string>();

        public ActionParamStringListWrapper(IFacade facade, ActionParamStringList actionParameter) : base(facade, actionParameter)
        {
            // Snapshots each mode's value keyed by the mode object, replacing the empty dictionary
            // from the field initializer; ToDictionary throws if the same mode appears twice in
            // Modes.
            _previousValues = ActionParameter.Modes.ToDictionary(m => m, m => m.value);
            _startingValue = ActionParameter.GetSelected();
        }

        string GetOptionName(object param)
        {
            // A null option, or one that isn't an ActionParamString, is shown with an empty name.
            return (param as ActionParamString)?.value.Translate() ?? "";
        }
        bool CheckOptionEquality(IActionParamString one, IActionParamString two)
        {
            // Both options are cast to ActionParamString, so any other IActionParamString
            // implementation throws InvalidCastException here; equality is whatever ValueComparer
            // decides.
            return ActionParamString.ValueComparer.Equals((ActionParamString)one, (ActionParamString)two);
        }

        [Refreshable]
        public SelectableValue<IActionParamString> DisplayProperty
        {
            get
            {
                if (_displayProperty == null)
                {
                    // Options and the current selection are passed as delegates, so they are read
                    // from the parameter each time rather than fixed when the display is created.
                    _displayProperty = new SelectableValue<IActionParamString>(false, () => ActionParameter.Modes, () => ActionParameter.GetSelected(), () => Label, DisplayPropertyTooltip.None, () => true, GetOptionName, CheckOptionEquality)
                    {
                        OnUserChanged = () =>
                        {
                            // The choice is applied by the selected option's value string, not by
                            // the option object itself.
                            ActionParameter.SelectParam(_displayProperty.CurrentSelection.value);
                            UpdateParent();
                            return null;
                        }
                    };
                }
                return _displayProperty;
            }
        }

        public override object ExposedParameterValue => DisplayProperty;

        public override bool OtherThanDefault => ActionParameter.GetSelected().value != ActionParameter.defaultValue;

        public override void SetToDefault()
        {
            ActionParameter.SelectParam(ActionParameter.defaultValue);
        }

        protected override void Cancel()
        {
            // Restores the selection by the value string of the option that was selected at
            // construction.
            ActionParameter.SelectParam(_startingValue.value);
        }

        public override bool PendingChanges => ActionParameter.GetSelected().value != _startingValue.value;

        public override bool IsValid => true;
    }
}
