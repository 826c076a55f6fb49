/*
 * Wraps a boolean instrument action parameter as a display value that is built on first read. User
 * edits write straight into the parameter and then notify the parent through UpdateParent. The
 * value seen at construction is kept, so Cancel can restore it and PendingChanges can compare
 * against it. OtherThanDefault and SetToDefault work against the parameter's own defaultValue.
 */
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParamBoolWrapper : ActionParameterWrapper<ActionParamBool>
    {
        BoolValue _displayProperty;
        readonly bool _startingValue;
        public ActionParamBoolWrapper(IFacade facade, ActionParamBool actionParamBool) : base(facade, actionParamBool)
        {
            // Captured once and readonly, so Cancel restores the value from when this wrapper was
            // created, not the last value that was applied.
            _startingValue = ActionParameter.value;
        }

        [Refreshable]
        public BoolValue DisplayProperty
        {
            get
            {
                if (_displayProperty == null)
                {
                    // Created lazily and then reused, so later reads return the same instance; the
                    // label is supplied as a delegate rather than a fixed string.
                    _displayProperty = new BoolValue(() => Label, DisplayPropertyTooltip.None);
                    _displayProperty.DataSource = () => ActionParameter.value;
                    _displayProperty.OnUserChanged = () =>
                    {
                        // BuildingValue holds the user's pending choice; it is stored with
                        // SetValue before UpdateParent, so the parent sees the new value.
                        ActionParameter.SetValue(_displayProperty.BuildingValue);
                        UpdateParent();
                        return null;
                    };
                }
                return _displayProperty;
            }
        }

        public override object ExposedParameterValue => DisplayProperty;

        public override bool OtherThanDefault => ActionParameter.value != ActionParameter.defaultValue;

        public override void SetToDefault()
        {
            ActionParameter.value = ActionParameter.defaultValue;
        }

        protected override void Cancel()
        {
            ActionParameter.value = _startingValue;
        }

        public override bool PendingChanges => _startingValue != ActionParameter.value;
        public override bool IsValid => true;
    }
}
