/*
 * Converts colors between System.Drawing and WPF Media types and derives new colors: desaturation
 * toward a weighted gray, hue rotation through HSL, byte values mapped onto a two-color gradient,
 * and an approximate perceptual similarity test. Interface members pass Media colors as object,
 * while the static Convert overloads serve callers holding concrete types.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics;
using System.Threading.Tasks;
using Drawing = System.Drawing.Color;
using Media = System.Windows.Media.Color;
using UI.Interfaces.UI;
using GARSALIA.Core.ExtensionMethods;

namespace UI.WpfCore.Services;

/// <summary>
/// Service for interoperation between Media and Drawing color classes
/// </summary>
[Export(typeof(IColorService))]
[Shared]
public class ColorService : IColorService {
    /// <inheritdoc />
    public object FromDrawingColor(Drawing color) {
        return Convert(color);
    }

    public static Media Convert(Drawing color) {
        return Media.FromArgb(color.A, color.R, color.G, color.B);
    }

    public static Drawing Convert(Media color) {
        return Drawing.FromArgb(color.A, color.R, color.G, color.B);
    }

    /// <inheritdoc />
    public Drawing FromMediaColor(object color) {
        // Any non-Media argument, null included, yields Drawing.Empty.
        return color is not Media convertedColor ? Drawing.Empty : Drawing.FromArgb(convertedColor.A, convertedColor.R, convertedColor.G, convertedColor.B);
    }

    /// <inheritdoc />
    public Drawing DesaturateColor(Drawing inColor, double amount) {
        //Declare desaturated R, G and B values
        var gray = 0.3 * inColor.R + 0.6 * inColor.G + 0.1 * inColor.B;
        // Each channel moves toward gray by the fraction amount: R=200, G=100, B=0 gives gray 120,
        // and amount 0.5 gives 160, 110, 60. Amounts from 0 to 1 keep channels within 0..255.
        var desatR = inColor.R +
                     amount * (gray - inColor.R);
        var desatG = inColor.G +
                     amount * (gray - inColor.G);
        var desatB = inColor.B +
                     amount * (gray - inColor.B);

        return Drawing.FromArgb(inColor.A, (int) desatR, (int) desatG, (int) desatB);
    }

    /// <inheritdoc />
    public Drawing ShiftHue(Drawing inColor, float degrees) {
        var hue = inColor.GetHue();
        hue += degrees;
        // Only one correction is applied, so hue ends in 0..360 when degrees lies within
        // -360..360.
        if (hue < 0) {
            hue += 360;
        } else if (hue > 360) {
            hue -= 360;
        }
        var l = inColor.GetBrightness();
        var s = inColor.GetSaturation();

        // Zero saturation means gray: every channel is lightness times 255, truncated.
        if (s == 0) {
            return Drawing.FromArgb(inColor.A, (int) (l * 255f), (int) (l * 255f), (int) (l * 255f));
        }

        float max;
        float mid;
        float min;
        if (0.5 < l) {
            max = l - l * s + s;
            min = l + l * s - s;
        } else {
            max = l + l * s;
            min = l - l * s;
        }

        var sector = (int) Math.Floor(hue / 60f);
        if (300f <= hue) {
            hue -= 360f;
        }
        hue /= 60f;
        // Turns hue into a signed offset within its sector so mid falls between min and max; pure
        // red shifted 120 degrees gives sector 2, offset 0, mid equal to min, and case 2 returns
        // (0, 255, 0).
        hue -= 2f * (float) Math.Floor((sector + 1f) % 6f / 2f);
        if (sector % 2 == 0) {
            mid = hue * (max - min) + min;
        } else {
            mid = min - hue * (max - min);
        }

        int maxValue = System.Convert.ToInt32(max * 255f);
        int midValue = System.Convert.ToInt32(mid * 255f);
        int minValue = System.Convert.ToInt32(min * 255f);

        switch (sector) {
            case 1:
                return Drawing.FromArgb(inColor.A, midValue, maxValue, minValue);
            case 2:
                return Drawing.FromArgb(inColor.A, minValue, maxValue, midValue);
            case 3:
                return Drawing.FromArgb(inColor.A, minValue, midValue, maxValue);
            case 4:
                return Drawing.FromArgb(inColor.A, midValue, minValue, maxValue);
            case 5:
                return Drawing.FromArgb(inColor.A, maxValue, minValue, midValue);
        }
        return Drawing.FromArgb(inColor.A, maxValue, midValue, minValue);
    }

    /// <inheritdoc />
    public List<Drawing> MapBytesToColor(Memory<byte> values, Drawing lowColor, Drawing highColor) {
        // Pre-sized with default entries so parallel iterations assign by index, each to its own
        // slot; Memory is taken because a Span cannot be captured by the lambda.
        var colors = new List<Drawing>(new Drawing[values.Length]);

        var rRange = highColor.R - lowColor.R;
        var gRange = highColor.G - lowColor.G;
        var bRange = highColor.B - lowColor.B;
        Parallel.For(0, values.Length, i => {
            // Linear per-channel interpolation, truncated by the byte cast, with an opaque result;
            // from black to (255,128,0), byte 128 maps to (128,64,0).
            var val = values.Span[i] / 255.0;
            double r = rRange * val + lowColor.R;
            double g = gRange * val + lowColor.G;
            double b = bRange * val + lowColor.B;
            colors[i] = Drawing.FromArgb((byte) r, (byte) g, (byte) b);
        });
        return colors;
    }

    public bool IsMediaColor(object color) {
        return color is Media;
    }
    
    public bool IsSimilarColorIgnoringAlpha(Drawing referenceColor, Drawing colorToCheck) {
        Debug.Assert(referenceColor.A == colorToCheck.A, "Compared colors should have the same alpha value");
        
        int rMean = (referenceColor.R + colorToCheck.R) / 2;
        int r = referenceColor.R - colorToCheck.R;
        int g = referenceColor.G - colorToCheck.G;
        int b = referenceColor.B - colorToCheck.B;
        // Weighted squared RGB distance whose red and blue weights follow the mean red; black
        // against (0,70,0) scores 19600 and passes, against (0,71,0) scores 20164 and fails.
        return ((512 + rMean) * r * r >> 8) + 4*g*g + ((767 - rMean) * b * b >> 8) < 20000;
    }
}
