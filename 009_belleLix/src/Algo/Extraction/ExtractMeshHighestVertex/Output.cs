namespace belleLix.Algo.Extraction.ExtractMeshHighestVertex
{
    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Vertex index.
        /// </summary>
        public uint VertexIndex = uint.MaxValue;
    }
}
