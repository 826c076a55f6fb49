namespace GARSALIA.Geometry
{
    /// <summary>
    /// Geometry that can give the part of a line that lies within it.
    /// </summary>
    public interface IFindLineIntersection
    {
        /// <summary>False when the line does not pass through the geometry.</summary>
        bool TryGetLineThatIntersectsWithinGeom(Line line, out Line intersectingSection);
    }
}
