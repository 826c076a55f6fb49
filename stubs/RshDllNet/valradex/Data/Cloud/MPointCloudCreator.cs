// Stand-in for RshDllNet: builds the kernel's point cloud from point and normal arrays.
using valradex.Math;
using valradex.Point;

namespace valradex.Data.Cloud
{
    public class MPointCloudCreator
    {
        public IMPointCloud CreateMPointCloud(MGPointT<double>[] iPoints, MGVectorT<double>[] iNormals)
        {
            var cloud = new MPointCloud();
            cloud.Cloud.Points.AddRange(iPoints);
            cloud.Cloud.Normals.AddRange(iNormals ?? []);
            return cloud;
        }
    }
}
