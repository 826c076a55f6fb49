using System.Runtime.InteropServices;
namespace HPS
{
    /// <summary>
    /// Array of OOC.PointCloud wrappers handed back by the out-of-core sprocket, read through its native
    /// count, show and delete entry points.
    /// </summary>
    class PointCloudArray : InternalHPSArray<OOC.PointCloud>
    {
        public PointCloudArray(System.IntPtr cPtr, bool ownMem) : base(cPtr, ownMem)
        {
        }

        protected override void DeleteArray(HandleRef cptr)
        {
            HPS_pinvoke_hps_sprk_ooc.HPS_PointCloudArray_Delete(cptr);
        }
        protected override int ShowArrayCount(HandleRef cptr)
        {
            return HPS_pinvoke_hps_sprk_ooc.HPS_PointCloudArray_Count(cptr);
        }
        protected override System.IntPtr GetHandle(OOC.PointCloud item)
        {
            return OOC.PointCloud.getCPtr(item).Handle;
        }
        protected override void ShowArray(HandleRef cptr, System.IntPtr[] out_array)
        {
            HPS_pinvoke_hps_sprk_ooc.HPS_PointCloudArray_ShowArray(cptr, out_array);
        }
    }
}
