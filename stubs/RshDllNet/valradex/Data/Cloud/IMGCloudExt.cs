// Stand-in for RshDllNet: bulk access to the kernel's general cloud.
using valradex.Point;

namespace valradex.Data.Cloud
{
    public interface IMGCloudExt
    {
        MGPointT<double> GetPoint(uint iIndex);
    }
}
