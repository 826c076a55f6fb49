/*
 * Presents a native FPlane to managed callers as an MGFeature that implements IMFPlane. Each
 * operation gets this plane's native pointer through getFPlane, which casts what GetPointer
 * returns from the owned m_FPlane handle. It then unwraps any managed argument into a native
 * pointer via PointCloud.IWrapper.get and forwards both to a Module1 function. Pointer access and
 * release go to the handle. Disposal tears down the base class before the handle.
 */
namespace valradex.Data.Feature
{
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using CyroVexInterface;

    public partial class MFPlane : MGFeature, IMFPlane
    {
        private readonly FPlaneHandle m_FPlane;

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsEqual(IMFPlane iObjToCompare)
        {
            using GCHandleScope aArgScope = new GCHandleScope(iObjToCompare);
            // The argument's native pointer comes from IWrapper.get, so an argument whose type
            // doesn't implement IWrapper fails this cast with InvalidCastException. The scope
            // object above is disposed when the method returns.
            var rhs = (FPlane*)((global::PointCloud.IWrapper)iObjToCompare).get();
            var result = Module1.FPlane_operator_eq(getFPlane(), rhs);
            // KeepAlive after the native call keeps this wrapper, and with it m_FPlane, reachable
            // until the comparison has returned.
            GC.KeepAlive(this);

            return result;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool IsNotEqual(IMFPlane iObjToCompare)
        {
            using GCHandleScope aArgScope = new GCHandleScope(iObjToCompare);
            // The unwrapping matches IsEqual, but the result comes from the native inequality
            // operator rather than from negating IsEqual.
            var rhs = (FPlane*)((global::PointCloud.IWrapper)iObjToCompare).get();
            var result = Module1.FPlane_operator_ne(getFPlane(), rhs);
            GC.KeepAlive(this);

            return result;
        }

        public virtual unsafe int Init(valradex.Data.Line.IMMultiline iMultiline)
        {
            using GCHandleScope aArgScope = new GCHandleScope(iMultiline);
            var pMultiline = (valradex.Data.Line.Multiline*)((global::PointCloud.IWrapper)iMultiline).get();
            // The multiline is passed as its native Multiline pointer. The int result of the
            // native call is returned unchanged.
            var result = Module1.FPlane_Init(getFPlane(), pMultiline);
            GC.KeepAlive(this);

            return result;
        }

        public virtual unsafe int OptimizeOrientation(valradex.Data.Cloud.IMGCloud iCloud)
        {
            using GCHandleScope aArgScope = new GCHandleScope(iCloud);
            var pGCloud = (valradex.Data.Cloud.GCloud*)((global::PointCloud.IWrapper)iCloud).get();
            // The cloud is unwrapped to a GCloud pointer, and the int from
            // FPlane_OptimizeOrientation is passed through as is.
            var result = Module1.FPlane_OptimizeOrientation(getFPlane(), pGCloud);
            GC.KeepAlive(this);

            return result;
        }

        public override unsafe void* GetPointer()
        {
            var __retval = m_FPlane.GetPointer();
            // The pointer is read from the handle, and KeepAlive keeps this wrapper reachable
            // until the read is done.
            GC.KeepAlive(this);
            return __retval;
        }

        public override void releasePtr()
        {
            m_FPlane.releasePtr();
        }

        public virtual unsafe FPlane* getFPlane()
        {
            return (FPlane*)GetPointer();
        }

        public override bool IsDisposed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                var __retval = m_FPlane.IsDisposed();
                GC.KeepAlive(this);
                return __retval;
            }
        }

        /// <summary>
        /// This factory wraps the given native pointer through the pointer-taking constructor.
        /// </summary>
        public static unsafe MFPlane GcNew(FPlane* pNative)
        {
            return new MFPlane(pNative);
        }

        public void PlaceholderPlane()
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
                            // Base teardown runs first. The surrounding finally still disposes
                            // m_FPlane if base.Dispose throws.
                            base.Dispose(disposing);
                        }
                        finally
                        {
                            m_FPlane.Dispose();
                        }
                    }
                }
                else
                {
                    // Without disposing, only the base class runs and m_FPlane is not touched.
                    base.Dispose(disposing);
                }
            }
            finally
            {
            }
        }
    }
}
