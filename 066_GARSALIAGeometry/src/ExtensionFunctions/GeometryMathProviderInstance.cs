namespace GARSALIA.Geometry.ExtensionFunctions
{
    /// <summary>
    /// Holds the geometry math provider chosen at start-up.
    /// </summary>
    public static class GeometryMathProviderInstance
    {
        public static IGeometryMathProvider geomMathProvider;
    }
}
