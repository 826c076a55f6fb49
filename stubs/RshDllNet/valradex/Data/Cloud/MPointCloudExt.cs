// Stand-in for RshDllNet: bulk access to the kernel's point cloud.
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Cloud
{
    public class MPointCloudExt
    {
        private readonly MGCloud _cloud;

        public MPointCloudExt(IMPointCloud iCloud) => _cloud = (iCloud as MPointCloud)?.Cloud;

        /// <summary>
        /// Copies the points and normals; EXT_NOVECTORS when the cloud has no normals.
        /// </summary>
        public short GetPointsNormals(MGPointT<double>[] oPoints, MGVectorT<double>[] oNormals)
        {
            if (_cloud == null || oPoints == null || oPoints.Length < _cloud.Points.Count)
            {
                return (short)ExtensionResultCode.EXT_BADARG;
            }
            _cloud.Points.CopyTo(oPoints);
            if (_cloud.Normals.Count != _cloud.Points.Count)
            {
                return (short)ExtensionResultCode.EXT_NOVECTORS;
            }
            _cloud.Normals.CopyTo(oNormals);
            return (short)ExtensionResultCode.EXT_OK;
        }
    }
}
