using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A single number kept in building units as a double and shown as TDisplay.
    /// </summary>
    public abstract class DoubleBuildingValue<TDisplay> : DoubleBasedValue<double, double?, TDisplay>, IDoubleDisplayValue
        where TDisplay : DisplayTypeBase
    {
        protected DoubleBuildingValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly = false)
            : base(facade, label, tooltip, readOnly)
        { }

        // Any number is accepted until a caller narrows the range.
        public override double MinValue { get; set; } = double.MinValue;

        public override double MaxValue { get; set; } = double.MaxValue;

        /// <summary>
        /// The number in display units, e.g. inches when inches are shown.
        /// </summary>
        public virtual double? RawDisplayValue => DisplayValue switch
        {
            DisplayUnitless v => v.Value,
            DisplayPercentage v => v.Value,
            DisplayScale v => v.Value,
            DisplayTime v => v.Value,
            DisplayTemperature v => v.Value,
            DisplayPressure v => v.Value,
            DisplayAngle v => v.Value,
            DisplayLength v => v.Value,
            _ => null
        };

        public double GetRawDisplayValueOrZeroIfNull() => RawDisplayValue ?? 0;

        /// <summary>
        /// Tells whether the value lies outside its tolerance; null when there is nothing to judge.
        /// </summary>
        public Func<bool?> DataValueIsOutOfRangeCheck { get; set; }

        public bool? DataValueIsOutOfRange => DataValueIsOutOfRangeCheck?.Invoke();

        /// <summary>
        /// The units of the building values, which may differ from the displayed units.
        /// </summary>
        public UnitsProfile UnitsProfile => Converter?.BuildingUnits;

        protected override void OnRefresh()
        {
            base.OnRefresh();
            RaisePropertyChanged(nameof(DataValueIsOutOfRange));
        }

        /// <summary>
        /// Converts a building value to its display form with the building's converter.
        /// </summary>
        protected virtual TDisplay GetDisplayValue(double? newValue)
        {
            var c = Converter;
            if (c == null) return null;
            object d = typeof(TDisplay) switch
            {
                var t when t == typeof(DisplayLength) => c.ToDisplay(newValue),
                var t when t == typeof(DisplayAngle) => c.ToDisplayAngle(newValue),
                var t when t == typeof(DisplayUnitless) => c.ToDisplayUnitless(newValue),
                var t when t == typeof(DisplayPercentage) => c.ToDisplayPercentage(newValue),
                var t when t == typeof(DisplayScale) => c.ToDisplayScale(newValue),
                var t when t == typeof(DisplayTime) => c.ToDisplayTime(newValue),
                var t when t == typeof(DisplayTemperature) => c.ToDisplayTemperature(newValue),
                var t when t == typeof(DisplayPressure) => c.ToDisplayPressure(newValue),
                _ => null
            };
            return (TDisplay)d;
        }

        protected override double[] GetCurrentRawValues() => RawDisplayValue is { } v ? new[] { v } : null;

        /// <summary>
        /// A pasted number goes through the same checks as typed text.
        /// </summary>
        protected override void HandlePaste(double[] vals) => BindableText = vals[0].ToString(System.Globalization.CultureInfo.CurrentCulture);

        protected override int[] AcceptableNumberOfClipboardElementsForPaste => new[] { 1 };
    }
}
