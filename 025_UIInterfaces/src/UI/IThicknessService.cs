/*
 * Builds platform thickness objects from four sides, one uniform length or a Thickness. It can
 * also convert them back and produce an empty one.
 */
namespace UI.Interfaces.UI;

public interface IThicknessService
{
    object Generate(double left, double top, double right, double bottom);
    object Generate(double uniformLength);
    object Generate(Thickness thickness);
    Thickness ToThickness(object windowsThickness);
    object Empty();
}
