namespace GARSALIA.Core
{
    /// <summary>
    /// One poly-line to scan along.
    /// </summary>
    public interface IPolyLineParameter : IHavePtsParameter
    {
        IEnumerable<NVector3> GetPoints();
    }
}
