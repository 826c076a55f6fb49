/*
 * Converts between System.Drawing colors and a media color passed as object. It also desaturates
 * by an amount, shifts hue by degrees and compares colors while ignoring alpha.
 */
namespace UI.Interfaces.UI;

public interface IColorService
{
    object FromDrawingColor(System.Drawing.Color color);
    System.Drawing.Color FromMediaColor(object color);
    bool IsMediaColor(object color);
    System.Drawing.Color DesaturateColor(System.Drawing.Color inColor, double amount);
    System.Drawing.Color ShiftHue(System.Drawing.Color inColor, float degrees);
    /// <summary>
    /// Maps each byte in the memory to a color between lowColor and highColor and returns the
    /// colors as a list.
    /// </summary>
    List<System.Drawing.Color> MapBytesToColor(Memory<byte> values, System.Drawing.Color lowColor, System.Drawing.Color highColor);
    bool IsSimilarColorIgnoringAlpha(System.Drawing.Color referenceColor, System.Drawing.Color colorToCheck);
}
