/*
 * Exchanges two polyhedra through the native GPolyhedronStatic.Swap. Each wrapper is converted to
 * its native pointer through IWrapper.get, or to null for a null argument, while both
 * GCHandleScope objects are held. Unlike MGCloudStatic.Swap, it returns no status.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Runtime.Remoting;
namespace PointCloud
{
    namespace Data
    {
        namespace Surface
        {
            public class MGPolyhedronStatic : IMGPolyhedronStatic
            {
                public virtual unsafe void Swap(IMGPolyhedron ioPoly1, IMGPolyhedron ioPoly2)
                {
                    using (GCHandleScope hscope = new GCHandleScope(ioPoly1), hscope2 = new GCHandleScope(ioPoly2))
                    {
                        PointCloud.Data.Surface.GPolyhedron* pNativeValue = ioPoly1 == null ? null : ((PointCloud.Data.Surface.GPolyhedron*)((IWrapper)ioPoly1).get());
                        PointCloud.Data.Surface.GPolyhedron* inValue = ioPoly2 == null ? null : ((PointCloud.Data.Surface.GPolyhedron*)((IWrapper)ioPoly2).get());
                        PointCloud.Data.Surface.GPolyhedronStatic.Swap(pNativeValue, inValue);
                    }
                }
            }
        }
    }
}
