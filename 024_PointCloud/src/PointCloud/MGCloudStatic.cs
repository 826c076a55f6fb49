/*
 * Swaps two clouds through the native GCloudStatic.Swap. Each argument is converted to its native
 * pointer through IWrapper.get, or to null when the argument is null, inside a GCHandleScope kept
 * until the call returns. The native Int32 result is returned unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Runtime.Remoting;
namespace PointCloud
{
    namespace Data
    {
        namespace Cloud
        {
            public class MGCloudStatic : IMGCloudStatic
            {
                public virtual unsafe Int32 Swap(IMGCloud Cloud1, IMGCloud Cloud2)
                {
                    using (GCHandleScope hscope = new GCHandleScope(Cloud1), hscope2 = new GCHandleScope(Cloud2))
                    {
                        PointCloud.Data.Cloud.GCloud* pNativeValue = Cloud1 == null ? null : ((PointCloud.Data.Cloud.GCloud*)((IWrapper)Cloud1).get());
                        PointCloud.Data.Cloud.GCloud* inValue = Cloud2 == null ? null : ((PointCloud.Data.Cloud.GCloud*)((IWrapper)Cloud2).get());
                        Int32 __ret = PointCloud.Data.Cloud.GCloudStatic.Swap(pNativeValue, inValue);
                        return __ret;
                    }
                }
            }
        }
    }
}
