/*
 * Tells whether a value is unitless, a length or an angle.
 */
namespace UI.BusinessLogic.DisplayProperties;

public enum UnitType
{
      Unitless
    , Length
    , Angle
}
