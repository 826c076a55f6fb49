/*
 * Holds what triangle removal on holes uses. Input carries a point cloud, a minimum hole size, a
 * selection flag, a maximum distance to the cloud, an optional maximum angle and a progress
 * delegate. InOut carries the mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.Algo.Deformation.RemoveTrianglesOnHoles
{
    public class Input
    {
        public valradex.Data.Cloud.IMPointCloud Cloud;
        public double MinHoleSize;
        /// <summary>
        /// This field has no initializer, so it is false unless set.
        /// </summary>
        public bool UseSelection;
        public double MaxDistToCloud;
        /// nullable
        public System.Nullable<belleLix.Unit.Radian> MaxAngle;
        public valradex.ProgressDelegate Thermo;
    }
    public class InOut
    {
        public valradex.Data.Surface.IMMesh Mesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
