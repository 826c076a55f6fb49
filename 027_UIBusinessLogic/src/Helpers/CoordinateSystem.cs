/*
 * Cartesian is zero, so it is what a coordinate system that is never set holds.
 */
namespace UI.BusinessLogic.Helpers;

public enum CoordinateSystem
{
      Cartesian
    , Cylindrical
}
