namespace Garrolor.GDT
{
    /// <summary>
    /// Per-point statistics of one feature, scaled for display. All arrays share one length and
    /// point arrays are N by 3.
    /// </summary>
    public interface IScaledFeatureStatisticsForVisualDisplay
    {
        bool deviationsAreSigned();
        double[] getDeviationsFromZoneCenter();
        double[] getDeviationsFromNominal();
        bool[] getDeviationsInZone();
        double[,] getZonePoints();
        double[,] getDeviationVectors();
        double[,] getNominalPoints();
        double[,] getUpperBoundaryPoints();
        double[,] getCenterOfToleranceZonePoints();
        double[,] getLowerBoundaryPoints();
    }
}
