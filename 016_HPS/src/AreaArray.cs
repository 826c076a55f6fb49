using System.Runtime.InteropServices;
namespace HPS
{
    /// <summary>
    /// Array of OOC.Area wrappers handed back by the out-of-core sprocket, read through its native
    /// count, show and delete entry points.
    /// </summary>
    class AreaArray : InternalHPSArray<OOC.Area>
    {
        public AreaArray(System.IntPtr cPtr, bool ownMem) : base(cPtr, ownMem)
        {
        }

        protected override void DeleteArray(HandleRef cptr)
        {
            HPS_pinvoke_hps_sprk_ooc.HPS_AreaArray_Delete(cptr);
        }
        protected override int ShowArrayCount(HandleRef cptr)
        {
            return HPS_pinvoke_hps_sprk_ooc.HPS_AreaArray_Count(cptr);
        }
        protected override System.IntPtr GetHandle(OOC.Area item)
        {
            return OOC.Area.getCPtr(item).Handle;
        }
        protected override void ShowArray(HandleRef cptr, System.IntPtr[] out_array)
        {
            HPS_pinvoke_hps_sprk_ooc.HPS_AreaArray_ShowArray(cptr, out_array);
        }
    }
}
