namespace belleLix.Algo.Analysis.MeshCubature
{
    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Volume above mesh1 and below mesh2.
        /// </summary>
        public double VolumeAboveMesh1AndBelowMesh2;

        /// <summary>
        /// Volume above mesh2 and below mesh1.
        /// </summary>
        public double VolumeAboveMesh2AndBelowMesh1;
    }
}
