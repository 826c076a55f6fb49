namespace belleLix.Algo.Analysis.VolumeFromElevation
{
    using System.Collections.Generic;

    /// <summary>
    /// Arguments to be provided as output.
    /// </summary>
    public class Output
    {
        /// <summary>
        /// List of volumes above and under elevation.
        /// </summary>
        public IList<VolumeUnderOver> Volumes;
    }

    /// <summary>
    /// Information about volume under and over.
    /// </summary>
    public class VolumeUnderOver
    {
        /// <summary>
        /// Volume under elevation.
        /// </summary>
        public double VolumeUnder;

        /// <summary>
        /// Volume over elevation.
        /// </summary>
        public double VolumeOver;
    }
}
