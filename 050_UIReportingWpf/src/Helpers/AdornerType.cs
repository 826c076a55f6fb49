/*
 * Four handle modes: resize and rotate, resize only, rotate only, two points.
 */
namespace UI.Reporting.Wpf.Helpers;

public enum AdornerType
{
    ResizeAndRotate,
    ResizeOnly,
    RotateOnly,
    TwoPoints
}
