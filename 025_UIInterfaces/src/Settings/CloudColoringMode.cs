/*
 * Lists the ways a cloud can be colored; ObjectColor is the default value, zero.
 */
namespace UI.Interfaces.Settings;

public enum CloudColoringMode
{
    ObjectColor,
    Intensity,
    Quality,
    DirectionColor,
    WorkingColorizer
}
