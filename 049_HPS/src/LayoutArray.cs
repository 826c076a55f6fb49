/*
 * Wraps a native array of DWG layouts for the shared managed array base: the delete, count and
 * copy-out overrides forward to native calls on its handle, while the others turn managed layouts
 * into the raw pointers those native calls use.
 */
using System.Runtime.InteropServices;
namespace HPS
{
    class LayoutArray : InternalHPSArray<DWG.Layout>
    {
        public LayoutArray(System.IntPtr cPtr, bool ownMem) : base(cPtr, ownMem)
        {
        }

        protected override void DeleteArray(HandleRef cptr)
        {
            HPS_pinvoke_hps_sprk_dwg.HPS_LayoutArray_Delete(cptr);
        }
        protected override int ShowArrayCount(HandleRef cptr)
        {
            return HPS_pinvoke_hps_sprk_dwg.HPS_LayoutArray_Count(cptr);
        }
        protected override System.IntPtr GetHandle(DWG.Layout item)
        {
            return Object.getCPtr(item, false).Handle;
        }
        protected override void ShowArray(HandleRef cptr, System.IntPtr[] out_array)
        {
            HPS_pinvoke_hps_sprk_dwg.HPS_LayoutArray_ShowArray(cptr, out_array);
        }
        public static void ToCptrArray(DWG.Layout[] in_array, out System.IntPtr[] out_array)
        {
            // The output matches the input length, so an empty input gives an empty array.
            out_array = new System.IntPtr[in_array.Length];
            for (int i = 0; i < in_array.Length; i++)
            {
                // Each layout's native pointer keeps its original index.
                out_array[i] = Object.getCPtr(in_array[i], false).Handle;
            }
        }
    }
}
