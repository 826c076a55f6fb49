/*
 * Transforms a 2D point by an angle about the center given by centerX and centerY.
 */
using GARSALIA.Core;

namespace UI.Interfaces.UI;

public interface ITransformer
{
    NVector2D TransformPoint(NVector2D point, double angle, double centerX, double centerY);
}
