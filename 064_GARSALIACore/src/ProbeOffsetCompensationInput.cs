namespace GARSALIA.Core
{
    /// <summary>
    /// A probe centre, its radius (offset) and the projection of the centre onto a surface.
    /// </summary>
    public class ProbeOffsetCompensationInput
    {
        public NVector3 probeCenter;
        public double probeOffset;
        public PointAndNormal projectionResults;
    }
}
