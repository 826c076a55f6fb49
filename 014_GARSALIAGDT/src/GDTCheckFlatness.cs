/*
 * Extends GDTCheckBasicTol with per-unit-area settings for a flatness check. These are an area
 * type, an optional length, width and diameter, and optional step-over percentages for length and
 * width. A direction is also stored and starts invalid. Set copies these from another flatness
 * check or resets them to None, null and Invalid. Scale changes only the length, width and
 * diameter, and ToString and Dump append every field after the base output.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT
{
    public class GDTCheckFlatness : GDTCheckBasicTol
    {
        public GDTFlatnessPerUnitAreaType PerUnitAreaType { get; set; }
        public double? PerUnitAreaLength { get; set; }
        public double? PerUnitAreaWidth { get; set; }
        public double? PerUnitAreaDiameter { get; set; }
        public double? PerUnitAreaLengthStepOverPercent { get; set; }
        public double? PerUnitAreaWidthStepOverPercent { get; set; }
        public NVector3 Direction { get; set; } = NVector3.Invalid;

        public GDTCheckFlatness()
        {
        }

        public GDTCheckFlatness(GDTCheckFlatness source)
        {
            Set(source, null);
        }

        public override void Set(GDTBase source, GDTReuseMgr reuseMgr = null)
        {
            base.Set(source, reuseMgr);
            var sourceItem = source as GDTCheckFlatness;
            // A null source, or one of another type, gives GDTFlatnessPerUnitAreaType.None.
            PerUnitAreaType = sourceItem?.PerUnitAreaType ?? GDTFlatnessPerUnitAreaType.None;
            PerUnitAreaLength = sourceItem?.PerUnitAreaLength;
            PerUnitAreaWidth = sourceItem?.PerUnitAreaWidth;
            PerUnitAreaDiameter = sourceItem?.PerUnitAreaDiameter;
            PerUnitAreaLengthStepOverPercent = sourceItem?.PerUnitAreaLengthStepOverPercent;
            PerUnitAreaWidthStepOverPercent = sourceItem?.PerUnitAreaWidthStepOverPercent;
            // Invalid is used when the source is not a flatness check, matching the property's
            // initial value.
            Direction = sourceItem?.Direction ?? NVector3.Invalid;
        }

        public override string ToString()
        {
            // Every field appears, null values print as "null", and Direction uses its own
            // ToString.
            return base.ToString() + $", PerUnitAreaType: {PerUnitAreaType}" + ", PerUnitAreaLength: " + (PerUnitAreaLength?.ToString() ?? "null")
                + ", PerUnitAreaWidth: " + (PerUnitAreaWidth?.ToString() ?? "null")
                + ", PerUnitAreaDiameter: " + (PerUnitAreaDiameter?.ToString() ?? "null")
                + ", PerUnitAreaLengthStepOverPercent: " + (PerUnitAreaLengthStepOverPercent?.ToString() ?? "null")
                + ", PerUnitAreaWidthStepOverPercent: " + (PerUnitAreaWidthStepOverPercent?.ToString() ?? "null")
                + $", Direction: {Direction}";
        }
        /// <summary>
        /// The two step-over percent values and Direction are not scaled. Example: length 10 and
        /// width 5 with sLength 2 become 20 and 10, while a step-over of 50 stays 50.
        /// </summary>
        public override void Scale(double sLength, double sAngle, GDTReuseMgr reuseMgr = null)
        {
            base.Scale(sLength, sAngle, reuseMgr);
            if (PerUnitAreaLength != null)
            {
                PerUnitAreaLength = PerUnitAreaLength * sLength;
            }
            if (PerUnitAreaWidth != null)
            {
                PerUnitAreaWidth = PerUnitAreaWidth * sLength;
            }
            if (PerUnitAreaDiameter != null)
            {
                PerUnitAreaDiameter = PerUnitAreaDiameter * sLength;
            }
        }

        public override void Dump(string indent, LogMethod logger)
        {
            string fmt = DoubleFormatString;
            base.Dump(indent, logger);
            indent += "   ";
            logger(indent + $"PerUnitAreaType: {PerUnitAreaType}");
            // Dump formats values with DoubleFormatString while ToString uses the default double
            // formatting, so the two outputs can show different digits for the same value.
            logger(indent + "PerUnitAreaLength: " + (PerUnitAreaLength?.ToString(fmt) ?? "null"));
            logger(indent + "PerUnitAreaWidth: " + (PerUnitAreaWidth?.ToString(fmt) ?? "null"));
            logger(indent + "PerUnitAreaDiameter: " + (PerUnitAreaDiameter?.ToString(fmt) ?? "null"));
            logger(indent + "PerUnitAreaLengthStepOverPercent: " + (PerUnitAreaLengthStepOverPercent?.ToString(fmt) ?? "null"));
            logger(indent + "PerUnitAreaWidthStepOverPercent: " + (PerUnitAreaWidthStepOverPercent?.ToString(fmt) ?? "null"));
            logger(indent + $"Direction: {Direction}");
        }
    }
}
