using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.MultilineExtrusionAlongPath
{
    /// <summary>
    /// SecondPath may be null, and so may the nullable points.
    /// </summary>
    public class Input
    {
        public valradex.Data.Line.IMMultiline Profile;
        public valradex.Data.Line.IMMultiline PathToFollow;
        public bool ClosedVolume;
        /// Default value = True   need also to pass Origin if this value is set to True
        public bool TurnWithPath = true;
        /// nullable
        public System.Nullable<valradex.Point.MGPointT<Double>> Origin;
        /// nullable
        public System.Nullable<valradex.Point.MGPointT<Double>> IntersectionProfileWithPath;
        /// nullable
        public valradex.Data.Line.IMMultiline SecondPath;
        public valradex.ProgressDelegate ProgressBar;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
