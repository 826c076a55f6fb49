/*
 * Vector graphic kinds are numbered from 1, so the default value 0 matches neither member.
 */
namespace UI.Interfaces.Settings;

public enum VectorGraphicType
{
    Line = 1,
    Spike = 2
}
