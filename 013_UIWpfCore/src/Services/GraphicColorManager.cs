using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Drawing=System.Drawing.Color;
using Media = System.Windows.Media.Color;

namespace UI.WpfCore.Services;

/// <summary>
/// Holds a fixed palette of hue groups for graphics, each with four brightness steps, and exposes
/// it both as System.Drawing colors and as WPF Media colors, along with checks for the default
/// color, black. The static constructor builds the Media list once from ColorPalette, index for
/// index, and derives the hue count from the palette size. ColorPalette itself builds a fresh list
/// on every read, so a caller changing what it receives leaves the stored Media copy untouched.
/// </summary>
public static class GraphicColorManager {
    /// <summary>
    /// Four: each hue group in ColorPalette holds four shades, brightest first.
    /// </summary>
    private static readonly int BrightnessValuesPerHue;
    /// <summary>
    /// Integer division of the 54 palette entries by 4 gives 13; the trailing six grays do not
    /// divide evenly into groups.
    /// </summary>
    private static readonly int HuesInPalette;
    /// <summary>
    /// Media.FromRgb gives each copy full alpha, matching the opaque palette entries.
    /// </summary>
    private static readonly List<Media> _mediaColors;
    private static int BrightnessIndex { get; set; }
    private static int LastUsedHueIndex { get; set; }
        
    static GraphicColorManager() {
        // Must be set before HuesInPalette is computed below, because that step divides by it.
        BrightnessValuesPerHue = 4;
        _mediaColors = new List<Media>();
        // ColorPalette is read twice here, once for this loop and once for Count, each read
        // building a new list of the same 54 colors.
        foreach (var color in ColorPalette) {
            _mediaColors.Add(Media.FromRgb(color.R, color.G, color.B));
        }
            
        HuesInPalette = ColorPalette.Count() / BrightnessValuesPerHue;
    }
        
    /// <summary>
    /// Same order as ColorPalette, so an index into one matches the same color in the other.
    /// </summary>
    public static IEnumerable<Media> MediaColorPalette {
        get { return _mediaColors; }
    }

    /// <summary>
    /// Black; the check methods below compare only its R, G and B.
    /// </summary>
    public static Drawing SystemDefaultColor { get { return Drawing.Black; } }

    /// <summary>
    /// Alpha is ignored, so transparent black also counts as the default, while the palette's
    /// darkest entry, (1,1,1), does not.
    /// </summary>
    public static bool IsSystemDefaultColor(Media toChk)
    {
        var r = SystemDefaultColor.R;
        var g = SystemDefaultColor.G;
        var b = SystemDefaultColor.B;
        return toChk.R == r && toChk.G == g && toChk.B == b;
    }

    /// <summary>
    /// Same RGB-only comparison for System.Drawing colors.
    /// </summary>
    public static bool IsSystemDefaultColor(Drawing toChk)
    {
        var r = SystemDefaultColor.R;
        var g = SystemDefaultColor.G;
        var b = SystemDefaultColor.B;
        return toChk.R == r && toChk.G == g && toChk.B == b;
    }

    // 204 153 102 51 0 0 0.8, .6, .4, .2, 0
    // 0  51  102 153  204  255
    // 0  .2, .4, .6,  .8,  1
    // 1, .8, .6, .4,  .2,  0
        
    // .2 .4 .8
    // 204 0   0   .8
    // 153 0   0   .6
    // 102 0   0   .4
    // 51  0   0   .2

    // 204 102 0   .8
    // 153 76  0   .6
    // 102 51  0   .4
    // 51  26  0   .2
        
    // 204 204 0   .8
    // 153 153 0   .6
    // 102 102 0   .4
    // 51  51  0   .2

    // 102 204 0   .4
    // 77  153 0   .3
    // 51  102 0   .2
    // 26  51  0   .1
        
    // 0   204 0   .8
    // 0   153 0   .6
    // 0   102 0   .4
    // 0   51  0   .2
        
    // 0   204 102 .8
    // 0   153 77  .6
    // 0   102 51  .4
    // 0   51  26  .2
        
    // 0   204 204 .8
    // 0   153 153 .6
    // 0   102 102 .4
    // 0   51  51  .2
        
    // 0   102 204 .4
    // 0   77  153 .3
    // 0   51  102 .2
    // 0   26  51  .1
        
    // 0   0   204 .8
    // 0   0   153 .6
    // 0   0   102 .4
    // 0   0   51  .2
        
    // 102 0   204 .4
    // 77  0   153 .3
    // 51  0   102 .2
    // 26  0   51  .1
        
    // 204 0   204 .8
    // 153 0   153 .6
    // 102 0   102 .4
    // 51  0   51  .2
        
    // 204 0   102 .8
    // 153 0   76  .6
    // 102 0   51  .4
    // 51  0   26  .2
        
    // 255 255 255 1
    // 204 204 204 .8
    // 153 153 153 .6
    // 102 102 102 .4
    // 51  51  51  .2
    // 1   1   1   .004 
    public static IEnumerable<Drawing> ColorPalette {
        get {
            // Order matters for index-based use: twelve groups of four shades each darken in
            // steps, red for example going 204, 153, 102, 51, followed by six grays from white
            // down to (1,1,1).
            return new List<Drawing> { Drawing.FromArgb(204, 0,   0),
                Drawing.FromArgb(153, 0,   0),
                Drawing.FromArgb(102, 0,   0),
                Drawing.FromArgb(51,  0,   0),
                Drawing.FromArgb(204, 102, 0),
                Drawing.FromArgb(153, 76,  0),
                Drawing.FromArgb(102, 51,  0),
                Drawing.FromArgb(51,  26,  0),
                Drawing.FromArgb(204, 204, 0),
                Drawing.FromArgb(153, 153, 0),
                Drawing.FromArgb(102, 102, 0),
                Drawing.FromArgb(51,  51,  0),
                Drawing.FromArgb(102, 204, 0),
                Drawing.FromArgb(77,  153, 0),
                Drawing.FromArgb(51,  102, 0),
                Drawing.FromArgb(26,  51,  0),
                Drawing.FromArgb(0,   204, 0), //Green
                Drawing.FromArgb(0,   153, 0),
                Drawing.FromArgb(0,   102, 0),
                Drawing.FromArgb(0,   51,  0),
                Drawing.FromArgb(0,   204, 102),
                Drawing.FromArgb(0,   153, 77),
                Drawing.FromArgb(0,   102, 51),
                Drawing.FromArgb(0,   51,  26),
                Drawing.FromArgb(0,   204, 204),
                Drawing.FromArgb(0,   153, 153),
                Drawing.FromArgb(0,   102, 102),
                Drawing.FromArgb(0,   51,  51),
                Drawing.FromArgb(0,   102, 204), //Azure
                Drawing.FromArgb(0,   77,  153),
                Drawing.FromArgb(0,   51,  102),
                Drawing.FromArgb(0,   26,  51), //End of Azure
                Drawing.FromArgb(0,   0,   204), //Start of blue
                Drawing.FromArgb(0,   0,   153),
                Drawing.FromArgb(0,   0,   102),
                Drawing.FromArgb(0,   0,   51),
                Drawing.FromArgb(102, 0,   204), //Violet
                Drawing.FromArgb(77,  0,   153),
                Drawing.FromArgb(51,  0,   102),
                Drawing.FromArgb(26,  0,   51),
                Drawing.FromArgb(204, 0,   204), // Magenta
                Drawing.FromArgb(153, 0,   153),
                Drawing.FromArgb(102, 0,   102),
                Drawing.FromArgb(51,  0,   51),
                Drawing.FromArgb(204, 0,   102), //Rose
                Drawing.FromArgb(153, 0,   76),
                Drawing.FromArgb(102, 0,   51),
                Drawing.FromArgb(51,  0,   26), //End of Rose
                Drawing.FromArgb(255, 255, 255), //white
                Drawing.FromArgb(204, 204, 204),
                Drawing.FromArgb(153, 153, 153),
                Drawing.FromArgb(102, 102, 102),
                Drawing.FromArgb(51,  51,  51),
                Drawing.FromArgb(1,   1,   1)
            };
        }
    }
}
