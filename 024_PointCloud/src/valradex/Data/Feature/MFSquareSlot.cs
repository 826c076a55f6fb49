/*
 * Exposes a native FSquareSlot, owned through a SquareSlotHandle, as an MGFeature implementing
 * IMFSquareSlot. BestFit unwraps a managed point cloud into its native PointCloud pointer via
 * PointCloud.IWrapper.get. It then hands that pointer, together with this slot's pointer from
 * getFSquareSlot, to Module1. Liveness, release and disposal defer to the handle.
 */
namespace valradex.Data.Feature
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using CyroVexInterface;

    public partial class MFSquareSlot : MGFeature, IMFSquareSlot
    {
        private readonly SquareSlotHandle m_FSquareSlot;

        public virtual unsafe int BestFit(valradex.Data.Cloud.IMPointCloud iCloud)
        {
            using GCHandleScope aArgScope = new GCHandleScope(iCloud);
            // An argument whose type doesn't implement IWrapper fails this cast with
            // InvalidCastException. The scope object is disposed when BestFit returns.
            var pCloud = (valradex.Data.Cloud.PointCloud*)((global::PointCloud.IWrapper)iCloud).get();
            var result = Module1.FSquareSlot_BestFit(getFSquareSlot(), pCloud);
            // KeepAlive keeps this wrapper and its handle reachable until the fit has returned.
            // The int result is passed through unchanged.
            GC.KeepAlive(this);

            return result;
        }

        public override unsafe void* GetPointer()
        {
            var __retval = m_FSquareSlot.GetPointer();
            GC.KeepAlive(this);
            return __retval;
        }

        public override void releasePtr()
        {
            // The handle forgets its pointer without FinalizeNative, so later disposal leaves the
            // native slot alive.
            m_FSquareSlot.releasePtr();
        }

        public virtual unsafe FSquareSlot* getFSquareSlot()
        {
            return (FSquareSlot*)GetPointer();
        }

        public override bool IsDisposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True after disposal or release, or when the handle started with a null pointer.
                var __retval = m_FSquareSlot.IsDisposed();
                GC.KeepAlive(this);
                return __retval;
            }
        }

        public static unsafe MFSquareSlot GcNew(FSquareSlot* pNative)
        {
            // This factory wraps the given native pointer via the pointer constructor.
            return new MFSquareSlot(pNative);
        }

        public void PlaceholderSquareSlot()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            try
            {
                if (disposing)
                {
                    try
                    {
                    }
                    finally
                    {
                        try
                        {
                            // Base teardown first. The finally disposes m_FSquareSlot whether or
                            // not it throws.
                            base.Dispose(disposing);
                        }
                        finally
                        {
                            m_FSquareSlot.Dispose();
                        }
                    }
                }
                else
                {
                    // The non-disposing branch runs only the base teardown.
                    base.Dispose(disposing);
                }
            }
            finally
            {
            }
        }
    }
}
