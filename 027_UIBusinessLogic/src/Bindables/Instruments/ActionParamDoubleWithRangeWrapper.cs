/*
 * Wraps a ranged double parameter as a unitless numeric display limited to the parameter's min and
 * max. User edits are written into the parameter and the parent is notified. The value at
 * construction backs Cancel and PendingChanges, and doubles are compared within a tolerance rather
 * than exactly. GetUnitsLabel picks a translated unit label by parameter type. Length, pressure,
 * angle, temperature and time take the current display formatter's units, frequency and percent
 * use fixed strings, and anything else gets an empty string.
 */
using System;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParamDoubleWithRangeWrapper : ActionParameterWrapper<IActionParamDoubleWithRange>
    {
        UnitlessValue _unitlessValue;
        private double _startingValue;
        public ActionParamDoubleWithRangeWrapper(IFacade facade, IActionParamDoubleWithRange actionParameter) : base(facade, actionParameter)
        {
            // The null-conditional gives a starting value of 0 for a null parameter instead of
            // throwing in the constructor.
            _startingValue = ActionParameter?.value ?? 0;
        }

        [Refreshable]
        public virtual object DisplayProperty
        {
            get
            {
                if (_unitlessValue == null)
                {
                    // Built on first read and cached; subclasses that override DisplayProperty
                    // return this getter's result for types they don't handle.
                    _unitlessValue = new UnitlessValue(() => _facade, () => Label, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                    {
                        MinValue = ActionParameter.MinRange,
                        MaxValue = ActionParameter.MaxRange,
                        DataSource = () => ActionParameter.value,
                        OnUserChanged = () =>
                        {
                            // BuildingValue holds the number the user entered; it is stored before
                            // UpdateParent, so the parent sees it.
                            ActionParameter.value = _unitlessValue.BuildingValue;
                            UpdateParent();
                            return null;
                        }
                    };
                }
                return _unitlessValue;
            }
        }

        public override object ExposedParameterValue => DisplayProperty;

        /// <summary>
        /// Compared within a tolerance rather than with !=, so values differing only by
        /// floating-point rounding don't count as changed from the default.
        /// </summary>
        public override bool OtherThanDefault => !ActionParameter.value.IsEqualWithinTolerance(ActionParameter.defaultValue);

        public override void SetToDefault()
        {
            ActionParameter.value = ActionParameter.defaultValue;
        }

        protected override void Cancel()
        {
            ActionParameter.value = _startingValue;
        }

        public override bool PendingChanges => !_startingValue.IsEqualWithinTolerance(ActionParameter.value);
        /// <summary>
        /// Yields false until DisplayProperty has been read, because a null display makes the
        /// expression fall through to ?? false.
        /// </summary>
        public override bool IsValid => !_unitlessValue?.DisplayValueIsInvalid ?? false;

        protected override string GetUnitsLabel()
        {
            return GetUnitsLabelKey().Translate();
        }

        private string GetUnitsLabelKey()
        {
            // Unit-bearing parameters are split by their measurement interface. The formatter's
            // current unit setting is read on each call, so the label follows the display units in
            // effect at that moment.
            switch (ActionParameter)
            {
                case IRangedDoubleWithUnits unitsParam:
                    switch (unitsParam)
                    {
                        case ILengthRangedDouble lengthParam:
                            return _facade.Building.Converter.DisplayFormatter.LengthUnits.GetLocalizationKey().Translate();

                        case IPressureRangedDouble pressureParam:
                            return _facade.Building.Converter.DisplayFormatter.PressureUnits.GetLocalizationKey().Translate();

                        case IAngleRangedDouble angleParam:
                            return _facade.Building.Converter.DisplayFormatter.AngleUnits.GetLocalizationKey().Translate();

                        case ITemperatureRangedDouble tempParam:
                            return _facade.Building.Converter.DisplayFormatter.TemperatureUnits.GetLocalizationKey().Translate();

                        case ITimeRangedDouble timeParam:
                            return _facade.Building.Converter.DisplayFormatter.TimeUnits.GetLocalizationKey().Translate();

                        default:
                            // A unit-bearing parameter that matches none of the five measurement
                            // interfaces throws here instead of getting a blank label.
                            throw new ArgumentOutOfRangeException(nameof(unitsParam));
                    }

                case FrequencyParamRangedDouble frequencyParam:
                    return "(" + PropertyStrings.x_sec + ")";

                case PercentParamRangedDouble percentParam:
                    return "(" + PropertyStrings.Percent + ")";

                default:
                    // Parameters of any type not listed above get no label.
                    return "";
            }
        }
    }
}
