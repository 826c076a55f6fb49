/*
 * Floating-point iterators for slider and stepper controls: a generic base that adds tolerance
 * comparison, invariant tick labels, three rounded ticks and stepping by StepSizeFunction, plus
 * five subclasses that differ only in how the facade's Building.Converter turns building values
 * into display units and back. Values are stored and clamped in building units, while ticks, step
 * size and slider position are shown in display units. GetDisplayValue and GetBuildingValue must
 * therefore be inverse conversions, or the slider will not land where the user put it.
 */
using GARSALIA.Core;
using System;
using System.Globalization;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    public abstract class DoubleIterator<TDisplayProp> : IteratorControlBase<TDisplayProp, double, double?>
          where TDisplayProp : EditableDataValue<double, double?>, IDoubleDisplayValue
    {
        protected DoubleIterator(Func<IFacade> facade, TDisplayProp property, Action<double> onSlideChanging) 
            : base(facade, property, onSlideChanging)
        {
            // The default step is 1 building unit whatever the current value is. Callers may
            // replace StepSizeFunction to make the step depend on the value it receives.
            StepSizeFunction = value => 1.0;
        }

        public override double DisplayStepSize
        {
            get
            {
                // With a zero or missing value the step function is called with 1. That result is
                // converted to display units, as in the other branch.
                var val = DisplayProperty.GetRawDisplayValueOrZeroIfNull();
                if (val.IsEqualWithinTolerance(0))
                {
                    return GetDisplayValue(StepSizeFunction(1.0));
                }
                return GetDisplayValue(StepSizeFunction(val));
            }
        }
        /// <summary>
        /// Comparison is within tolerance, so a value that differs only by floating-point noise
        /// after a display round trip counts as unchanged and runs no command.
        /// </summary>
        protected internal override bool AreEqual(double oldValue, double newValue) => oldValue.IsEqualWithinTolerance(newValue);

        protected override string GetCultureInvariantTickLabel(double value) => value.ToString(CultureInfo.InvariantCulture);
 
        /// <summary>
        /// Returns the minimum, midpoint and maximum in display units, each rounded to five
        /// decimals. For a display range of 0 to 10 this yields 0, 5 and 10, which TicksDisplay
        /// joins as "0,5,10".
        /// </summary>
        protected override double[] GetTicks
        {
            get
            {
                var minVal = Math.Round(this.DisplayMinValue, 5, MidpointRounding.AwayFromZero);
                var middleVal = Math.Round(this.DisplayMinValue + (DisplayMaxValue - this.DisplayMinValue) / 2, 5, MidpointRounding.AwayFromZero);
                var maxVal = Math.Round(this.DisplayMaxValue, 5, MidpointRounding.AwayFromZero);

                return new double[] { minVal, middleVal, maxVal };
            }
        }

        /// <summary>
        /// Bounds are checked against the property's building-unit limits, because the slider
        /// setter converts the display value to building units before clamping.
        /// </summary>
        protected internal override bool GreaterThanMax(double value) => value > DisplayProperty.MaxValue;
        protected internal override bool LessThanMin(double value) => value < DisplayProperty.MinValue;

        /// <summary>
        /// Steps are taken in building units and are not clamped here. With a step function
        /// returning 0.5 and a current value of 2, the next value is 2.5 and the previous one is
        /// 1.5; the slider setter then clamps to MinValue and MaxValue.
        /// </summary>
        public override double NextStepBuildingValue(double currentBuildingValue) => 
            currentBuildingValue + StepSizeFunction(currentBuildingValue);
        public override double PreviousStepBuildingValue(double currentBuildingValue) => 
            currentBuildingValue - StepSizeFunction(currentBuildingValue);
    }
    public class UnitlessIterator : DoubleIterator<UnitlessValue>
    {
        public UnitlessIterator(Func<IFacade> facade, UnitlessValue property, Action<double> onSlideChanging) : base(facade, property, onSlideChanging)
        {
        }
        /// <summary>
        /// Converts a building value through the unitless converter and reads the number out of the
        /// converted result.
        /// </summary>
        protected internal override double GetDisplayValue(double value) => (double)_facade().Building.Converter.ToDisplayUnitless(value).Value.Value;
        protected internal override double GetBuildingValue(double value)
        {
            var facade = _facade();
            // Wraps the display number with the converter's formatter so that ToBuilding can
            // convert it back. The Length, Angle, Scale and Time subclasses follow the same
            // pattern with their own display types.
            var val = new GARSALIA.Data.Metrology.DisplayUnitless(value, facade.Building.Converter.DisplayFormatter);
            return facade.Building.Converter.ToBuilding(val);
        }
    }

    public class LengthIterator : DoubleIterator<LengthValue>
    {
        /// <summary>
        /// onSlideChanging defaults to null here and in AngleIterator. With no callback, dragging
        /// only moves the slider, and the command runs once the drag ends.
        /// </summary>
        public LengthIterator(Func<IFacade> facade, LengthValue property, Action<double> onSlideChanging = null) : base(facade, property, onSlideChanging)
        {
        }
        protected internal override double GetDisplayValue(double value) => (double)_facade().Building.Converter.ToDisplay(value).Value.Value;
        protected internal override double GetBuildingValue(double displayValue)
        {
            var facade = _facade();
            var val = new GARSALIA.Data.Metrology.DisplayLength(displayValue, facade.Building.Converter.DisplayFormatter);
            return facade.Building.Converter.ToBuilding(val);
        }

    }
    public class AngleIterator : DoubleIterator<AngleValue>
    {
        public AngleIterator(Func<IFacade> facade, AngleValue property, Action<double> onSlideChanging = null) : base(facade, property, onSlideChanging)
        {
        }
        protected internal override double GetDisplayValue(double value) => (double)_facade().Building.Converter.ToDisplayAngle(value).Value.Value;
        protected internal override double GetBuildingValue(double displayValue)
        {
            var facade = _facade();
            var val = new GARSALIA.Data.Metrology.DisplayAngle(displayValue, facade.Building.Converter.DisplayFormatter);
            return facade.Building.Converter.ToBuilding(val);

        }
    }
    public class ScaleIterator : DoubleIterator<ScaleValue>
    {
        public ScaleIterator(Func<IFacade> facade, ScaleValue property, Action<double> onSlideChanging) : base(facade, property, onSlideChanging)
        {
        }
        protected internal override double GetDisplayValue(double value) => (double)_facade().Building.Converter.ToDisplayScale(value).Value.Value;
        protected internal override double GetBuildingValue(double value)
        {
            var facade = _facade();
            var val = new GARSALIA.Data.Metrology.DisplayScale(value, facade.Building.Converter.DisplayFormatter);
            return facade.Building.Converter.ToBuilding(val);
        }

    }
    public class TimeIterator : DoubleIterator<TimeValue>
    {
        public TimeIterator(Func<IFacade> facade, TimeValue property, Action<double> onSlideChanging) : base(facade, property, onSlideChanging)
        {
        }
        protected internal override double GetDisplayValue(double value) => (double)_facade().Building.Converter.ToDisplayTime(value).Value.Value;
        protected internal override double GetBuildingValue(double value)
        {
            var facade = _facade();
            var val = new GARSALIA.Data.Metrology.DisplayTime(value, facade.Building.Converter.DisplayFormatter);
            return facade.Building.Converter.ToBuilding(val);

        }
    }
}
