namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// Prescribed children of geometry toys under their geometry-specific names.
    /// </summary>
    public static class GeometryPrescribedChild
    {
        /// <summary>The input bucket of a GD&amp;T check that holds its direction (datum) features.</summary>
        public const PrescribedChild GDTDatum = PrescribedChild.DirectionFeaturesBucket;
    }
}
