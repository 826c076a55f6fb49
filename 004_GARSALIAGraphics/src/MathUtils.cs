namespace GARSALIA.Graphics;

/// <summary>
/// Small numeric helpers for camera blending.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// Linear interpolation: a at t = 0, b at t = 1; t outside [0, 1] extrapolates.
    /// </summary>
    public static double LERP(double a, double b, double t)
    {
        return a + (b - a) * t;
    }
}
