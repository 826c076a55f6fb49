using Garrolor.FeatureCommunication;

namespace Garrolor.GDT
{
    /// <summary>
    /// Supplies the engine with point data per feature ID. Point arrays are N by 3 (x, y, z);
    /// nominal surface data and closest points are N by 6 (x, y, z, i, j, k).
    /// </summary>
    public interface IDataProvider
    {
        bool hasSurfaceData(ulong featureID);
        double[,] getSurfaceData(ulong featureID);
        bool hasNominalSurfaceData(ulong featureID);
        double[,] getNominalSurfaceData(ulong featureID);
        bool hasResolvedShape(ulong featureID);
        Shape getResolvedShape(ulong featureID);
        bool hasPreresolvedCentroids(ulong featureID);
        double[,] getPreresolvedCentroids(ulong featureID);
        bool hasSamplePlane(ulong featureID);
        MetrologyBuildingBlocks.Plane getNominalSamplePlane(ulong featureID);
        MetrologyBuildingBlocks.Plane getMeasuredSamplePlane(ulong featureID);
        double[,] findClosestPointsAndVectors(ulong featureID, double[,] targetPoints);
        double[,] getKnownCircularCrossSections(ulong featureID);
        double[,] getKnown2DLineCrossSections(ulong featureID);
    }
}
