namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// A computation whose output holds deviation vectors that can be sampled by region.
    /// </summary>
    public interface IComputeRegionalValuesOutput
    {
        /// <summary>The deviation vectors inside the sphere of <paramref name="radius"/> at <paramref name="center"/>.</summary>
        List<NVector3> GetDeltasForRegion(NVector3 center, double radius);

        /// <summary>Which of the three deviation components the computation uses.</summary>
        (bool X, bool Y, bool Z) GetComponentsInUse();
    }
}
