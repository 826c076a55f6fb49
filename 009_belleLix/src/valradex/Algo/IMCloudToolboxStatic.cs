/*
 * Declares two queries on a point cloud: one returns a scalar mean distance, the other an average
 * scanning-direction vector.
 */
using valradex.Data.Cloud;
using valradex.Math;
using NativeMath = System.Double;
using MVectorMath = valradex.Math.MGVectorT<System.Double>;
using NativePoint = valradex.Point.MGPointT<System.Double>;

namespace valradex.Algo
{
    public interface IMCloudToolboxStatic
    {
        NativeMath ComputeMeanDistance(IMPointCloud iCloud);
        MVectorMath GetAverageScanningDirection(IMPointCloud iCloud);
    }
}
