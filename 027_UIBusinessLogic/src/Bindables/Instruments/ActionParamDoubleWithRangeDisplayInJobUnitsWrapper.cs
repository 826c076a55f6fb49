/*
 * Chooses a unit-aware display for a ranged double parameter by the parameter's concrete type.
 * Length, angle and time parameters get instrument values carrying the parameter's units type.
 * Percent parameters get a unitless value inside an iterator, and any other type falls back to the
 * base wrapper's unitless display. Each display is built once and cached in its own field, with
 * bounds from the parameter's range. Edits are written to the parameter and reported through
 * UpdateParent.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Instruments;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class ActionParamDoubleWithRangeDisplayInJobUnitsWrapper : ActionParamDoubleWithRangeWrapper
    {
        /// <summary>
        /// One cache per display kind; each stays null until DisplayProperty takes the matching
        /// case.
        /// </summary>
        private InstrumentAngleValue _angleValue;
        private InstrumentLengthValue _lengthValue;
        private InstrumentTimeValue _timeValue;
        private UnitlessIterator _unitlessSlider;

        public override bool IsValid
        {
            get
            {
                // The caches are checked in angle, length, time, percent order, and the first one
                // that has been built decides validity.
                if (_angleValue != null)
                    return !_angleValue.DisplayValueIsInvalid;

                if (_lengthValue != null)
                    return !_lengthValue.DisplayValueIsInvalid;

                if (_timeValue != null)
                    return !_timeValue.DisplayValueIsInvalid;

                // With no field set yet, or the base display in use, this defers to the base
                // class.
                if (_unitlessSlider != null)
                    return !_unitlessSlider.DisplayProperty.DisplayValueIsInvalid;
                // The base check looks at the base class's own unitless value, which exists only
                // after the default case below has run; until then it yields false.
                return base.IsValid;
            }
        }

        public ActionParamDoubleWithRangeDisplayInJobUnitsWrapper(IFacade facade, IActionParamDoubleWithRange actionParameter) : base(facade, actionParameter) { }

        [Refreshable]
        public override object DisplayProperty
        {
            get
            {
                // The type match is done on InstrumentActionParameter, while value, bounds and the
                // read-only flag are taken from ActionParameter.
                switch (InstrumentActionParameter)
                {
                    case LengthActionParamRangedDouble ap:
                        if (_lengthValue == null)
                        {
                            // ap.UnitsType comes from the matched parameter; MinRange and MaxRange
                            // are read once here when the display is created and are not read
                            // again by this cached instance.
                            _lengthValue = new InstrumentLengthValue(() => _facade, () => Label, ap.UnitsType, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                            {
                                MinValue = ActionParameter.MinRange,
                                MaxValue = ActionParameter.MaxRange,
                                DataSource = () => ActionParameter.value,
                                CommandWhenChanged = val =>
                                {
                                    // The value is assigned directly rather than through SetValue
                                    // as the bool and int wrappers do, then UpdateParent notifies
                                    // the owner.
                                    ActionParameter.value = val;
                                    UpdateParent();
                                    return null;
                                }
                            };
                        }
                        return _lengthValue;

                    case AngleActionParamRangedDouble ap:
                        if (_angleValue == null)
                        {
                            // Same construction as the length case, using the angle parameter's
                            // units type.
                            _angleValue = new InstrumentAngleValue(() => _facade, () => Label, ap.UnitsType, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                            {
                                MinValue = ActionParameter.MinRange,
                                MaxValue = ActionParameter.MaxRange,
                                DataSource = () => ActionParameter.value,
                                CommandWhenChanged = val =>
                                {
                                    ActionParameter.value = val;
                                    UpdateParent();
                                    return null;
                                }
                            };
                        }
                        return _angleValue;

                    case TimeActionParamRangedDouble ap:
                        if (_timeValue == null)
                        {
                            // Same construction again, with the time parameter's units type.
                            _timeValue = new InstrumentTimeValue(() => _facade, () => Label, ap.UnitsType, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                            {
                                MinValue = ActionParameter.MinRange,
                                MaxValue = ActionParameter.MaxRange,
                                DataSource = () => ActionParameter.value,
                                CommandWhenChanged = val =>
                                {
                                    ActionParameter.value = val;
                                    UpdateParent();
                                    return null;
                                }
                            };
                        }
                        return _timeValue;

                    case PercentParamRangedDouble percent:
                        if (_unitlessSlider == null)
                        {
                            // The percent case builds a unitless value with no units type and
                            // keeps it only inside the iterator below.
                            var percentValue = new UnitlessValue(() => _facade, () => Label, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
                            {
                                MinValue = ActionParameter.MinRange,
                                MaxValue = ActionParameter.MaxRange,
                                DataSource = () => ActionParameter.value,
                                CommandWhenChanged = val =>
                                {
                                    ActionParameter.value = val;
                                    UpdateParent();
                                    return null;
                                }
                            };
                            // The iterator's step callback calls percentValue's
                            // CommandWhenChanged, so stepping and typing share one
                            // write-and-notify path.
                            _unitlessSlider = new UnitlessIterator(() => _facade, percentValue, value => percentValue.CommandWhenChanged(value));
                        }
                        return _unitlessSlider;

                    default:
                        // Unmatched parameter types use the base class's display, which keeps its
                        // own cache.
                        return base.DisplayProperty;
                }
            }
        }
    }
}
