/*
 * Wraps an integer parameter as an iterator around an integer value; when the parameter is a
 * ranged int, its max and min bound that value. Typed edits and iterator steps both go through
 * SetParamValue, which writes with SetValue and notifies the parent. The construction-time value
 * backs Cancel and PendingChanges.
 */
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParamIntWrapper : ActionParameterWrapper<ActionParamInt>
    {
        IntIterator _displayProperty;
        readonly int _startingValue;
        public ActionParamIntWrapper(IFacade facade, ActionParamInt actionParameter) : base(facade, actionParameter)
        {
            _startingValue = ActionParameter.value;
        }

        [Refreshable]
        public IntIterator DisplayProperty
        {
            get
            {
                if (_displayProperty == null)
                {
                    // The inner value is created first so the iterator can wrap it; its change
                    // command and the iterator's step callback both end in SetParamValue.
                    var value = new IntValue(()=>_facade, () => Label, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                    {
                        DataSource = () => ActionParameter.value,
                        CommandWhenChanged = value =>
                        {
                            SetParamValue(value);
                            return null;
                        }
                    };
                    // A plain ActionParamInt gets no bounds; only the ranged subtype sets max and
                    // min.
                    if (ActionParameter is ActionParamIntWithRange ap)
                    {
                        value.MaxValue = ap.max;
                        value.MinValue = ap.min;
                    }
                    _displayProperty = new IntIterator(() => _facade, value, SetParamValue);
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

        /// <summary>
        /// Reading DisplayProperty here builds the display if needed, so validity comes from the
        /// inner value's DisplayValueIsInvalid even before any binding has read it.
        /// </summary>
        public override bool IsValid => !DisplayProperty?.DisplayProperty.DisplayValueIsInvalid ?? false;

        /// <summary>
        /// Stores the value with SetValue rather than by assigning value, then notifies the parent
        /// through UpdateParent.
        /// </summary>
        private void SetParamValue(int value)
        {
            ActionParameter.SetValue(value);
            UpdateParent();
        }
    }
}
