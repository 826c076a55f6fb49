namespace GARSALIA.Core
{
    /// <summary>
    /// Point and direction helpers.
    /// </summary>
    public static class NMath2
    {
        /// <summary>The point moved by <paramref name="distance"/> along the (normalized) direction.</summary>
        public static NVector3 MovePointAlongDirection(NVector3 point, NVector3 direction, double distance) =>
            point + direction.Normalize() * distance;
    }
}
