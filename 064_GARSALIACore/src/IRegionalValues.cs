namespace GARSALIA.Core
{
    /// <summary>
    /// Data that can report the values (deviations) found inside a sphere around a point.
    /// </summary>
    public interface IRegionalValues
    {
        bool CanHaveRegionalValues();

        /// <summary>The values inside the sphere of <paramref name="radius"/> at <paramref name="center"/>; null when there are none.</summary>
        List<double> GetRegionalValues(NVector3 center, double radius);

        /// <summary>The deviation vectors inside the sphere; null when the data has none.</summary>
        List<NVector3> GetRegionalDeltaVectors(NVector3 center, double radius);

        /// <summary>Which of the three deviation components are in use.</summary>
        (bool X, bool Y, bool Z) GetComponentsInUse();

        StatisticsDouble ComputeRegionalValueStatistics();
    }
}
