/*
 * Converts a platform point passed as object into an NVector2D.
 */
using GARSALIA.Core;

namespace UI.Interfaces.UI;

public interface IVector2DHelper
{
    NVector2D ToNVector2D(object point);
}
