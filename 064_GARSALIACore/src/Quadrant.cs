namespace GARSALIA.Core
{
    /// <summary>Quadrant of a plane, counted anticlockwise from +X/+Y.</summary>
    public enum Quadrant
    {
        I,
        II,
        III,
        IV
    }
}
