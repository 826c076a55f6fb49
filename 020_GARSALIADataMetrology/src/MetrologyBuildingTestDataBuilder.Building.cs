namespace GARSALIA.Data.Metrology;

public static partial class MetrologyBuildingTestDataBuilder
{
    /// <summary>
    /// The full test building: the lightweight model (one of many toy types), measured test points, and a best-fit
    /// and a relationship alignment with their data.
    /// </summary>
    private static void BuildTestBuilding(MetrologyBuilding bld)
    {
        BuildLightweightTestBuilding(bld);
        BuildTestPointData(bld.DataNode);
        BuildBestFitAlignmentTest(bld, false, out _, out _, out _);
        BuildRelationshipAlignmentTest(bld, out _, out _);
    }
}
