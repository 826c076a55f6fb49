namespace belleLix.Algo.Extraction.ExtractMultilineClosestVertex
{
    using System;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// Vertex index.
        /// </summary>
        public uint VertexIndex = uint.MaxValue;

        /// <summary>
        /// Squared distance.
        /// </summary>
        public double SquaredDistance = Double.MaxValue;
    }
}
