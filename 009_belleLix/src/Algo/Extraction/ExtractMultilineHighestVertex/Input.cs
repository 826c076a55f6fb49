namespace belleLix.Algo.Extraction.ExtractMultilineHighestVertex
{
    using valradex;
    using valradex.Data;
    using Line = valradex.Data.Line;

    /// <summary>
    /// Arguments to be provided as input.
    /// </summary>
    public class Input
    {
        /// <summary>
        /// Multiline.
        /// </summary>
        public Line.IMMultiline Multiline;

        /// <summary>
        /// Direction.
        /// </summary>
        public valradex.Math.MGVectorT<double> Direction;
    }
}
