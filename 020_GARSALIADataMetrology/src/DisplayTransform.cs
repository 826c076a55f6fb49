/*
 * Formats an NTransform for display. Translations use the length decimals. Rotations are converted
 * with a caller-supplied DisplayConverter and then use the angle decimals. A null transform gives
 * empty strings.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    public class DisplayTransform : DisplayTypeBase
    {
        public NTransform Value;

        public DisplayTransform(IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = null;
        }

        public DisplayTransform(NTransform displayTransform, IDisplayFormatter displayFormatter) : base(displayFormatter)
        {
            Value = displayTransform;
        }

        /// <summary>
        /// Formats the X translation read from Value with GetTranslationX. The Y and Z properties
        /// below follow the same pattern.
        /// </summary>
        public string DisplayValueX
        {
            get
            {
                return Value != null ? GetFormattedString(Value.GetTranslationX(), DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueY
        {
            get
            {
                return Value != null ? GetFormattedString(Value.GetTranslationY(), DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        public string DisplayValueZ
        {
            get
            {
                return Value != null ? GetFormattedString(Value.GetTranslationZ(), DisplayFormatter.LengthDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
            }
        }

        /// <summary>
        /// Unlike the translations, the rotation passes through converter.ToDisplayAngle before
        /// formatting, so the caller chooses the angle unit. The method returns empty if there is
        /// no transform or if the converted angle has no value.
        /// </summary>
        public string DisplayValueFixedAngleRx(DisplayConverter converter)
        {
            if (Value == null)
                return string.Empty;
            var angleAsY = Value.GetRotation().rX;
            var converted = converter.ToDisplayAngle(angleAsY);
            return converted.Value.HasValue ? GetFormattedString(converted.Value.Value, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
        }

        public string DisplayValueFixedAngleRy(DisplayConverter converter)
        {
            if (Value == null)
                return string.Empty;
            var angleAsY = Value.GetRotation().rY;
            var converted = converter.ToDisplayAngle(angleAsY);
            return converted.Value.HasValue ? GetFormattedString(converted.Value.Value, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
        }

        public string DisplayValueFixedAngleRz(DisplayConverter converter)
        {
            if (Value == null)
                return string.Empty;
            var angleAsY = Value.GetRotation().rZ;
            var converted = converter.ToDisplayAngle(angleAsY);
            return converted.Value.HasValue ? GetFormattedString(converted.Value.Value, DisplayFormatter.AngleDecimalsDisplayed, DisplayFormatter.RoundingMode) : string.Empty;
        }
    }
}
