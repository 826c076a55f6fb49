/*
 * Holds what meshing from multilines uses. Input carries the multiline list, optional start and
 * end poles that start null, a normal-orientation flag defaulting to true and a progress delegate.
 * Output carries the mesh.
 */
using System;
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Reconstruction.MeshFromMultilines
{
    public class Input
    {
        /// <summary>
        /// This list is null until assigned.
        /// </summary>
        public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Multilines;
        /// nullable
        public System.Nullable<valradex.Point.MGPointT<Double>> StartPole;
        /// nullable
        public System.Nullable<valradex.Point.MGPointT<Double>> EndPole;
        /// Default value = true
        public bool OrientNormals = true;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
