/*
 * Shows a string parameter as a text value whose text is the parameter's value passed through
 * Translate. SetToDefault and Cancel assign the parameter's value directly, and the constructor's
 * value is the Cancel target.
 */
using GARSALIA.Core;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParamStringWrapper : ActionParameterWrapper<GARSALIA.Instruments.ActionParamString>
    {
        TextValue _displayProperty;
        readonly string _startingValue;

        public ActionParamStringWrapper(IFacade facade, GARSALIA.Instruments.ActionParamString actionParameter) : base(facade, actionParameter)
        {
            // Captured once for Cancel and PendingChanges; the string != comparisons there are
            // ordinal comparisons by value.
            _startingValue = ActionParameter.value;
        }

        [Refreshable]
        public TextValue DisplayProperty
        {
            get
            {
                if (_displayProperty == null)
                {
                    _displayProperty = new TextValue(() => _facade, () => Label, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                    {
                        DataSource = () => ActionParameter.value.Translate()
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
