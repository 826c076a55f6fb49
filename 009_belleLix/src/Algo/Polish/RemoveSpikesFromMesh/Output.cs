namespace belleLix.Algo.Polish.RemoveSpikesFromMesh
{
    /// <summary>
    /// Result informations.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Number of vertices removed.
        /// </summary>
        public uint NumberOfVerticesRemoved;

        /// <summary>
        /// Number of vertices updated.
        /// </summary>
        public uint NumberOfVerticesUpdated;
    }
}
