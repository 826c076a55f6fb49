namespace belleLix.Algo.Extraction.ExtractMultilineHighestVertex
{
    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Vertex index.
        /// </summary>
        public uint VertexIndex;
    }
}
