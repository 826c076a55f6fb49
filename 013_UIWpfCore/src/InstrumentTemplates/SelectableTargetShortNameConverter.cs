using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using GARSALIA.Core;
using GARSALIA.Instruments;

namespace UI.WpfCore.InstrumentTemplates
{
    /// <summary>
    /// Turns a tip radius into a diameter label, snapping it to the nearest standard ball size in
    /// the table.
    /// </summary>
    public class SelectableTargetShortNameConverter : IValueConverter
    {
        // Convert a single probe name to an appropriate label string based on it's tipRadius
        // Inputs: tipRadius - toy.Probe.ToolTipProperties.TipRadius
        // Returns: A label that is appropriate for the probe in question such as "2.0mm" or "5.5\"".

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-double value or a zero radius both give an empty label.
            if (value is not double tipRadius) return "";

            if (tipRadius.IsZeroWithinTolerance(1E-14))
                return "";

            return ProbeDiameterLabel(tipRadius);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Keys are diameters in inches. Values choose the display unit. Lookup is a linear scan in
        /// insertion order, so an earlier entry wins when two keys fall within tolerance.
        /// </summary>
        static readonly Dictionary<double, GARSALIA.Core.UnitOfLength.UnitType> StandardProbeDiametersInInches =
            new Dictionary<double, GARSALIA.Core.UnitOfLength.UnitType>
            {
                // <4mm Ball Probes
                { 0.0000, GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // fake probe
                { 1 / 25.4,GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 1mm Ball
                { 2 / 25.4, GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 2mm Ball
                { 3 / 25.4, GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 3mm Ball
                { 4 / 25.4, GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 4mm Ball
                { 5 / 25.4, GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 5mm Ball
                // Spec says  ~6mma~ but 6mm exceeds the diameter of an IOB. Hence now 6mm not 7mm.
                { 6 / 25.4, GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 6mm Ball
                { 15/25.4,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 15mm Spherical probe
                { 1/2.0, GARSALIA.Core.UnitOfLength.UnitType.Inches }, // 1/2" Ball

                // >4mm Ball Probes
                { 7.0 / 8.0, GARSALIA.Core.UnitOfLength.UnitType.Inches }, // 7/8" Ball
                { 3.0 / 2.0,  GARSALIA.Core.UnitOfLength.UnitType.Inches }, // 1 & 1/2" Ball
                { 50/25.4,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 50mm Spherical probe
                { 2.5,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters },
                { 75/25.4,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 75mm Spherical probe
                { 90/25.4,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 90mm Spherical probe
                { 100/25.4,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 100mm Spherical probe
                { 145/25.4,  GARSALIA.Core.UnitOfLength.UnitType.Millimeters }, // 145mm Spherical probe
            };

        /// <summary>
        /// Doubles the radius to get a diameter and looks for a table entry within 0.003 inches.
        /// With no match, the raw diameter is shown in inches. Example: radius 0.0394 gives
        /// diameter 0.0788, which matches 2/25.4 (0.0787) and is labelled "2mm".
        /// </summary>
        private static string ProbeDiameterLabel(double tipRadiusInInches)
        {
            var toolingBallDiameter = 2.0 * tipRadiusInInches;
            var desiredLabelInDiameterUnits = UnitOfLength.UnitType.Inches;
            var critical = toolingBallDiameter;
            foreach (var candidate in StandardProbeDiametersInInches)
            {
                var candidateDiameterInInches = candidate.Key;
                var candidateDisplayUnits = candidate.Value; // UnitOfLength.UnitType.Millimeters or GARSALIA.Core.UnitOfLength.UnitType.Inches
                if (Math.Abs(toolingBallDiameter - candidateDiameterInInches) < .003)
                {
                    desiredLabelInDiameterUnits = candidateDisplayUnits;
                    critical = candidateDiameterInInches;
                    break;
                }
            }
            // Used both for a matched inch entry and for no match at all. In both cases critical
            // is already in inches.
            if (desiredLabelInDiameterUnits == UnitOfLength.UnitType.Inches)
            {
                // Make the identified label. Must be dimensioned in inches, since critical is
                // in inches (for all non-zero cases).
                return $"{Math.Round(critical, 3)}\"";
            }
            else
            {
                var criticalInMillimeters = UnitOfLength.Convert(critical, UnitOfLength.UnitType.Inches,
                    UnitOfLength.UnitType.Millimeters);
                // Rounding to one decimal turns the snapped 25.4-based values back into whole
                // millimetres, for example 15/25.4 inches giving "15mm".
                return $"{Math.Round(criticalInMillimeters, 1)}mm";
            }
        }
    }
}
